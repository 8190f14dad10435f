// Stand-in for the Tapsell ad SDK (rewarded videos): no ad network is reached. Requesting an ad for a
// zone makes a new one available at once; showing an available ad plays it to its end at once
// (opened, rewarded, closed). Each ad is shown once. Callbacks run on the caller's thread.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Ir.Tapsell.Sdk
{
    public static class Tapsell
    {
        private static readonly HashSet<string> _available = new HashSet<string>();

        /// <summary>
        /// Without a zone id nothing can be requested, and the failure is reported.
        /// </summary>
        public static void RequestAd(Context context, string zoneId, Action<string> onAdAvailable, Action<string> onError)
        {
            if (string.IsNullOrEmpty(zoneId))
            {
                onError("No zone id.");
                return;
            }

            var adId = Guid.NewGuid().ToString("N");
            lock (_available)
                _available.Add(adId);
            onAdAvailable(adId);
        }

        /// <summary>
        /// An ad that was not requested, or was shown already, is reported as an error.
        /// </summary>
        public static void ShowAd(Context context, string zoneId, string adId, Action onOpened, Action<bool> onRewarded, Action onClosed, Action<string> onError)
        {
            bool available;
            lock (_available)
                available = _available.Remove(adId);

            if (!available)
            {
                onError("The ad is not available.");
                return;
            }

            onOpened();
            onRewarded(true);
            onClosed();
        }
    }
}
