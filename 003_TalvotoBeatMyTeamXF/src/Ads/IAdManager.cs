using System;

namespace Talvoto.BeatMyTeam.XF.Ads
{
    /// <summary>
    /// One ad provider's rewarded videos: load one, show it once loaded, and hear how it went.
    /// </summary>
    public interface IAdManager
    {
        /// <summary>
        /// The provider's id of the video that is shown, reported to the server with the ad request.
        /// </summary>
        string AdId { get; }

        event EventHandler<RewardedVideoAdLoadedEventArgs> RewardedVideoAdLoaded;
        event EventHandler<RewardedVideoAdFailedToLoadEventArgs> RewardedVideoAdFailedToLoad;
        event EventHandler<RewardedVideoAdOpenedEventArgs> RewardedVideoAdOpened;
        event EventHandler<RewardedVideoAdClosedEventArgs> RewardedVideoAdClosed;
        /// <summary>
        /// The video was watched to its end: the reward is earned.
        /// </summary>
        event EventHandler<RewardedVideoAdCompletedEventArgs> RewardedVideoAdCompleted;

        void LoadRewardedVideoAd();
        bool IsRewardedVideoAdLoaded();
        void ShowRewardedVideoAd();
    }
}
