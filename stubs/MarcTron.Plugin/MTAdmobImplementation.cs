// Stand-in for the MarcTron AdMob plugin's ad client: no ad network is reached. Loading a rewarded video
// for an ad unit raises OnRewardedVideoAdLoaded; showing a loaded one plays it to its end at once,
// raising OnRewardedVideoAdOpened, OnRewardedVideoAdCompleted (the reward is earned) and
// OnRewardedVideoAdClosed, in that order. Events are raised on the caller's thread.
using System;
using System.Collections.Generic;

namespace MarcTron.Plugin
{
    public class MTAdmobImplementation
    {
        private bool _rewardedVideoLoaded;

        public bool UserPersonalizedAds { get; set; }
        public bool ComplyWithFamilyPolicies { get; set; }
        public bool UseRestrictedDataProcessing { get; set; }
        public string AdsId { get; set; }
        public List<string> TestDevices { get; set; }

        public event EventHandler OnRewardedVideoAdLoaded;
        public event EventHandler<MTEventArgs> OnRewardedVideoAdFailedToLoad;
        public event EventHandler OnRewardedVideoAdOpened;
        public event EventHandler OnRewardedVideoAdCompleted;
        public event EventHandler OnRewardedVideoAdClosed;

        /// <summary>
        /// Without an ad unit id nothing can be loaded, and the failure is reported.
        /// </summary>
        public void LoadRewardedVideo(string adUnitId)
        {
            if (string.IsNullOrEmpty(adUnitId))
            {
                OnRewardedVideoAdFailedToLoad?.Invoke(this, new MTEventArgs("No ad unit id."));
                return;
            }

            _rewardedVideoLoaded = true;
            OnRewardedVideoAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsRewardedVideoLoaded()
        {
            return _rewardedVideoLoaded;
        }

        /// <summary>
        /// Does nothing unless a video is loaded; a shown video is used up, so the next one must
        /// be loaded again.
        /// </summary>
        public void ShowRewardedVideo()
        {
            if (!_rewardedVideoLoaded)
                return;

            _rewardedVideoLoaded = false;
            OnRewardedVideoAdOpened?.Invoke(this, EventArgs.Empty);
            OnRewardedVideoAdCompleted?.Invoke(this, EventArgs.Empty);
            OnRewardedVideoAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MTEventArgs : EventArgs
    {
        public MTEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }
}
