// Stand-in for Microsoft.AppCenter.Analytics: once started through AppCenter.Start, each event is kept
// in TrackedEvents and raised through EventTracked for the phone stand-in; nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        private static readonly List<(string Name, IDictionary<string, string> Properties)> _tracked =
            new List<(string Name, IDictionary<string, string> Properties)>();

        public static event Action<string, IDictionary<string, string>> EventTracked;

        /// <summary>
        /// The events tracked since the service started, oldest first.
        /// </summary>
        public static IReadOnlyList<(string Name, IDictionary<string, string> Properties)> TrackedEvents
        {
            get { lock (_tracked) return _tracked.ToArray(); }
        }

        /// <summary>
        /// Dropped before AppCenter.Start has started Analytics. The properties are copied as they
        /// are now.
        /// </summary>
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Analytics)))
                return;

            var copy = properties == null ? null : new Dictionary<string, string>(properties);
            lock (_tracked)
                _tracked.Add((name, copy));

            EventTracked?.Invoke(name, copy);
        }
    }
}
