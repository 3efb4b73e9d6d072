// Stand-in for the Facebook Unity SDK's app events (Facebook.Unity.FB.LogAppEvent): records and
// prints each event; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>Events logged so far, newest last.</summary>
        public static readonly List<(string name, float? value, Dictionary<string, object> parameters)> events = new List<(string, float?, Dictionary<string, object>)>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            events.Add((logEvent, valueToSum, parameters));
            Console.Error.WriteLine($"[facebook] {logEvent} {valueToSum} {string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value))}");
        }
    }
}
