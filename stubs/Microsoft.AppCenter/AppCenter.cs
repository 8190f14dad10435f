// Stand-in for Microsoft.AppCenter.AppCenter: remembers which services were started; nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly HashSet<Type> _started = new HashSet<Type>();

        /// <summary>
        /// The secret is not used: nothing leaves the device.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (_started)
                _started.UnionWith(services);
        }

        /// <summary>
        /// Whether Start has started the given service; a service reports nothing before that.
        /// </summary>
        internal static bool IsStarted(Type service)
        {
            lock (_started)
                return _started.Contains(service);
        }
    }
}
