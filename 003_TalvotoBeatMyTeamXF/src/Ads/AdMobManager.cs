/*
 * Adapts the MarcTron AdMob plugin's shared instance to IAdManager. The constructor re-raises each
 * of the plugin's five rewarded-video events as this manager's own event, with this manager as the
 * sender. Load, the loaded check and show go straight to the plugin, so the plugin holds all the
 * ad state.
 */
using MarcTron.Plugin;
using System;

namespace Talvoto.BeatMyTeam.XF.Ads
{
    /// <summary>
    /// Rewarded videos from AdMob, for the ad unit set on the plugin at start-up (App sets AdsId).
    /// </summary>
    public class AdMobManager : IAdManager
    {
        public event EventHandler<RewardedVideoAdLoadedEventArgs> RewardedVideoAdLoaded;
        public event EventHandler<RewardedVideoAdFailedToLoadEventArgs> RewardedVideoAdFailedToLoad;
        public event EventHandler<RewardedVideoAdOpenedEventArgs> RewardedVideoAdOpened;
        public event EventHandler<RewardedVideoAdClosedEventArgs> RewardedVideoAdClosed;
        public event EventHandler<RewardedVideoAdCompletedEventArgs> RewardedVideoAdCompleted;

        public AdMobManager()
        {
            // Nothing here removes these handlers. A second AdMobManager would add five more, and
            // every plugin event would then be raised by both managers.
            CrossMTAdmob.Current.OnRewardedVideoAdLoaded += (s, e) => RewardedVideoAdLoaded?.Invoke(this, new RewardedVideoAdLoadedEventArgs());
            // The failure is the only event that passes plugin data through: the plugin's
            // ErrorMessage.
            CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad += (s, e) => RewardedVideoAdFailedToLoad?.Invoke(this, new RewardedVideoAdFailedToLoadEventArgs(e.ErrorMessage));
            CrossMTAdmob.Current.OnRewardedVideoAdOpened += (s, e) => RewardedVideoAdOpened?.Invoke(this, new RewardedVideoAdOpenedEventArgs());
            CrossMTAdmob.Current.OnRewardedVideoAdClosed += (s, e) => RewardedVideoAdClosed?.Invoke(this, new RewardedVideoAdClosedEventArgs());
            CrossMTAdmob.Current.OnRewardedVideoAdCompleted += (s, e) => RewardedVideoAdCompleted?.Invoke(this, new RewardedVideoAdCompletedEventArgs());
        }

        /// <summary>
        /// Read from the plugin on every access rather than stored, so it follows whatever AdsId
        /// the plugin holds at that moment.
        /// </summary>
        public string AdId => CrossMTAdmob.Current.AdsId;

        public void LoadRewardedVideoAd()
        {
            // Requests the video for the unit id current at this call.
            CrossMTAdmob.Current.LoadRewardedVideo(AdId);
        }

        public bool IsRewardedVideoAdLoaded()
        {
            return CrossMTAdmob.Current.IsRewardedVideoLoaded();
        }

        public void ShowRewardedVideoAd()
        {
            CrossMTAdmob.Current.ShowRewardedVideo();
        }
    }
}
