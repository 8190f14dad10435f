using System;

namespace Talvoto.BeatMyTeam.XF.Ads
{
    /// <summary>
    /// The phone's Tapsell SDK (registered by the Android head): requests a rewarded video and
    /// shows it by the id the request gave.
    /// </summary>
    public interface ITapsellImplementation
    {
        void RequestAd(Action<string> onAdAvailable, Action<string> onError);

        /// <summary>
        /// onClosed also follows a video that could not be shown.
        /// </summary>
        void ShowAd(string adId, Action onOpened, Action onRewarded, Action onClosed);
    }
}
