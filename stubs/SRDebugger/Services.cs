// Stand-in for the SRDebugger internals that src/SRDebugger uses (SRF.Service, SRDebugger.Services):
// a service registry; the console service registers itself. No debug panel is rebuilt, so no
// IDebugService is registered.
using System;
using System.Collections.Generic;

namespace SRF.Service
{
    public static class SRServiceManager
    {
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        public static void RegisterService<T>(object service) => services[typeof(T)] = service;
        public static bool HasService<T>() => services.ContainsKey(typeof(T));
        public static T GetService<T>() where T : class => services.TryGetValue(typeof(T), out var s) ? (T)s : null;
    }
}

namespace SRDebugger
{
    public delegate void SROptionsPropertyChanged(object sender, string propertyName);
}

namespace SRDebugger.Internal
{
    static class Placeholder { }
}

namespace SRDebugger.Services
{
    public interface IDebugService { }
    public interface IConsoleService { }
}

namespace SRDebugger.Services.Implementation
{
    public class StandardConsoleService : IConsoleService
    {
        public StandardConsoleService() => SRF.Service.SRServiceManager.RegisterService<IConsoleService>(this);
    }
}
