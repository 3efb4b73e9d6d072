/*
 * Directory delete that retries once after an IOException, and a byte-count formatter with
 * binary-unit suffixes.
 */
namespace SRF
{
	using System;
	using System.IO;
	using System.Threading;

	public static class SRFileUtil
	{
		/// <summary>
		/// Force-safe directory delete.
		/// </summary>
		public static void DeleteDirectory(string path)
		{
			try
			{
				Directory.Delete(path, true);
			}
			catch (IOException)
			{
				// Yields the thread's time slice before the single retry; a second IOException
				// propagates.
				Thread.Sleep(0);

				Directory.Delete(path, true);
			}
		}

		public static string GetBytesReadable(long i)
		{
			// Negative
			string sign = (i < 0 ? "-" : "");
			// Make a positive
			long absolute = (i < 0 ? -i : i);
			double readable = absolute;

			string suffix;

			if (absolute >= 1152921504606846976L)
			{
				suffix = "EB";
				readable = (absolute >> 50);
			}
			else if (absolute >= 1125899906842624L)
			{
				suffix = "PB";
				readable = (absolute >> 40);
			}
			// Terabyte
			else if (absolute >= 1099511627776L)
			{
				suffix = "TB";
				readable = (absolute >> 30);
			}
			// Gigabyte
			else if (absolute >= 1073741824)
			{
				suffix = "GB";
				readable = (absolute >> 20);
			}
			// Megabyte
			else if (absolute >= 1048576)
			{
				suffix = "MB";
				readable = (absolute >> 10);
			}
			// Kilobyte
			else if (absolute >= 1024)
			{
				suffix = "KB";
				readable = absolute;
			}
			else
			{
				// Values under 1024 print whole with the sign in the format: -5 gives "-5 B".
				return absolute.ToString(sign + "0 B"); // Byte
			}

			// The shift above plus this division scale to the unit while keeping a fraction: 1536
			// bytes takes the KB branch, and 1536 / 1024 gives "1.5 KB".
			readable /= 1024;

			return sign + readable.ToString("0.### ") + suffix;
		}
	}
}
