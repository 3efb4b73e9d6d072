/*
 * Static entry point to the debugger: Instance fetches the debug service from SRServiceManager,
 * and Init makes sure a console service exists before requesting the debug service.
 */
namespace SRDebugger
{
    using SRF;
    using SRF.Service;
    using SRDebugger.Internal;
    using SRDebugger.Services;
    using SRDebugger.Services.Implementation;

    /// <summary>
    /// Static class for easy access to the debug service
    /// </summary>
    public static class SRDebug
    {
        public const string Version = "1.7.1";

        /// <summary>
        /// Gets the debug service instance
        /// </summary>
        public static IDebugService Instance
        {
            get { return SRServiceManager.GetService<IDebugService>(); }
        }

        public static void Init()
        {
            if (!SRServiceManager.HasService<IConsoleService>())
            {
                new StandardConsoleService();
            }

            // The returned service is not kept; the call is made only to request it.
            SRServiceManager.GetService<IDebugService>();
        }
    }
}
