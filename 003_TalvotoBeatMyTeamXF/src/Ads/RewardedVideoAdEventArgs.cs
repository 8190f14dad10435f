/*
 * Event data for the five rewarded-video events of IAdManager. Only the load failure carries a
 * value, the provider's error message; the other four carry nothing beyond the event itself.
 */
using System;

namespace Talvoto.BeatMyTeam.XF.Ads
{
    public class RewardedVideoAdLoadedEventArgs : EventArgs
    {
    }

    public class RewardedVideoAdFailedToLoadEventArgs : EventArgs
    {
        public RewardedVideoAdFailedToLoadEventArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }
    }

    public class RewardedVideoAdOpenedEventArgs : EventArgs
    {
    }

    public class RewardedVideoAdClosedEventArgs : EventArgs
    {
    }

    public class RewardedVideoAdCompletedEventArgs : EventArgs
    {
    }
}
