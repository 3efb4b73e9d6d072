/*
 * Holds the attribute types that annotate option properties and methods, plus a single shared
 * SROptions instance whose PropertyChanged event is raised by name through OnPropertyChanged.
 */
namespace SRDebugger
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// Options class annotations (attributes).
	/// </summary>
	public class SROptions
	{
		#region Annotations
		/// <summary>
		/// Defines the min/max range for a number type (integer or double) option class property.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property)]
		public sealed class NumberRangeAttribute : Attribute
		{
			public readonly double Max;
			public readonly double Min;

			public NumberRangeAttribute(double min, double max)
			{
				this.Min = min;
				this.Max = max;
			}
		}

		/// <summary>
		/// Defines the increment for a number type (integer or double) option class property, on both manual input and drag.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property)]
		public sealed class IncrementAttribute : Attribute
		{
			public readonly double Increment;

			public IncrementAttribute(double increment)
			{
				this.Increment = increment;
			}
		}

		/// <summary>
		/// Defines the sort priority for a option class property or method.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
		public sealed class SortAttribute : Attribute
		{
			public readonly int SortPriority;

			public SortAttribute(int priority)
			{
				SortPriority = priority;
			}
		}

		/// <summary>
		/// Allows overriding the display name for a property or method.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
		public sealed class DisplayNameAttribute : Attribute
		{
			public readonly string Name;

			public DisplayNameAttribute(string name)
			{
				Name = name;
			}
		}
		#endregion

		/// <summary>
		/// Created once with the class and returned by Current, so every caller shares this
		/// instance.
		/// </summary>
		private static readonly SROptions _current = new SROptions();

		public static SROptions Current
		{
			get { return SROptions._current; }
		}

		/// <summary>
		/// Raised by OnPropertyChanged with the sending instance and the property name.
		/// </summary>
		public event SROptionsPropertyChanged PropertyChanged;

		public void OnPropertyChanged(string propertyName)
		{
			// With no subscribers nothing is raised.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, propertyName);
			}
		}
	}
}
