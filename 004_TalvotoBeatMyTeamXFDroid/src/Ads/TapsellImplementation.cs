using Android.App;
using Ir.Tapsell.Sdk;
using Plugin.CurrentActivity;
using System;
using Talvoto.BeatMyTeam.XF.Ads;

namespace Talvoto.BeatMyTeam.XF.Droid.Ads
{
    /// <summary>
    /// Rewarded videos through the Tapsell SDK, from the app's rewarded-video zone.
    /// </summary>
    public class TapsellImplementation : ITapsellImplementation
    {
        private const string RewardedVideoZoneId = "rewarded-video";

        public void RequestAd(Action<string> onAdAvailable, Action<string> onError)
        {
            Tapsell.RequestAd(Application.Context, RewardedVideoZoneId, onAdAvailable, onError);
        }

        /// <summary>
        /// The reward counts only for a video watched to its end; a video that cannot be shown is
        /// reported as closed.
        /// </summary>
        public void ShowAd(string adId, Action onOpened, Action onRewarded, Action onClosed)
        {
            Tapsell.ShowAd(CrossCurrentActivity.Current.Activity, RewardedVideoZoneId, adId, onOpened,
                completed =>
                {
                    if (completed)
                        onRewarded();
                },
                onClosed,
                error => onClosed());
        }
    }
}
