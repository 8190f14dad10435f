// Stand-in for Microsoft.AppCenter.Crashes: once started through AppCenter.Start, each error is kept in
// TrackedErrors and raised through ErrorTracked for the phone stand-in; nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        private static readonly List<(Exception Exception, IDictionary<string, string> Properties)> _tracked =
            new List<(Exception Exception, IDictionary<string, string> Properties)>();

        public static event Action<Exception, IDictionary<string, string>> ErrorTracked;

        /// <summary>
        /// The errors tracked since the service started, oldest first.
        /// </summary>
        public static IReadOnlyList<(Exception Exception, IDictionary<string, string> Properties)> TrackedErrors
        {
            get { lock (_tracked) return _tracked.ToArray(); }
        }

        /// <summary>
        /// Dropped before AppCenter.Start has started Crashes. The properties are copied as they
        /// are now.
        /// </summary>
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            if (!AppCenter.IsStarted(typeof(Crashes)))
                return;

            var copy = properties == null ? null : new Dictionary<string, string>(properties);
            lock (_tracked)
                _tracked.Add((exception, copy));

            ErrorTracked?.Invoke(exception, copy);
        }
    }
}
