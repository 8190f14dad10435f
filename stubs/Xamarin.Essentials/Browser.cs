// Stand-in for Xamarin.Essentials.Browser: there is no browser on the stand-in phone, so each page
// opened is recorded (Opened, OpenedUri) for the phone stand-in to show.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        private static readonly List<string> _opened = new List<string>();

        /// <summary>
        /// Raised with the address of each page opened.
        /// </summary>
        public static event EventHandler<string> OpenedUri;

        /// <summary>
        /// Every address opened so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Opened
        {
            get { lock (_opened) return _opened.ToArray(); }
        }

        public static Task OpenAsync(string uri)
        {
            return OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        /// <summary>
        /// An address that is not an absolute URI throws, as on a phone.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            var address = new Uri(uri).AbsoluteUri;
            lock (_opened)
                _opened.Add(address);

            OpenedUri?.Invoke(null, address);
            return Task.CompletedTask;
        }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }
}
