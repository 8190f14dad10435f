// Stand-in for Xamarin.Essentials.Connectivity: the stand-in phone is online; the phone stand-in
// (or a test) may switch its network, which raises ConnectivityChanged as a phone does.
using System;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static NetworkAccess _networkAccess = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>
        /// The setter is the stand-in phone's network switch; a change raises ConnectivityChanged.
        /// </summary>
        public static NetworkAccess NetworkAccess
        {
            get => _networkAccess;
            set
            {
                if (_networkAccess == value)
                    return;

                _networkAccess = value;
                ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(value));
            }
        }
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }
    }

    public enum NetworkAccess
    {
        Unknown,
        None,
        ConstrainedInternet,
        Internet
    }
}
