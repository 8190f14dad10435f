/*
 * Adapts the phone's ITapsellImplementation to IAdManager. LoadRewardedVideoAd requests an ad;
 * when the SDK calls back with an id, it stores that id as both the loaded ad and AdId, then
 * raises Loaded. An error raises FailedToLoad with the SDK's text. ShowRewardedVideoAd takes the
 * stored id and maps the SDK's opened, rewarded and closed callbacks onto the matching events, so
 * every show needs a fresh load first.
 */
using System;

namespace Talvoto.BeatMyTeam.XF.Ads
{
    /// <summary>
    /// Rewarded videos from Tapsell, through the phone's implementation. A requested video is
    /// loaded until it is shown; each one is shown once.
    /// </summary>
    public class TapsellManager : IAdManager
    {
        private readonly ITapsellImplementation _tapsell;
        private string _loadedAdId;

        public event EventHandler<RewardedVideoAdLoadedEventArgs> RewardedVideoAdLoaded;
        public event EventHandler<RewardedVideoAdFailedToLoadEventArgs> RewardedVideoAdFailedToLoad;
        public event EventHandler<RewardedVideoAdOpenedEventArgs> RewardedVideoAdOpened;
        public event EventHandler<RewardedVideoAdClosedEventArgs> RewardedVideoAdClosed;
        public event EventHandler<RewardedVideoAdCompletedEventArgs> RewardedVideoAdCompleted;

        public TapsellManager(ITapsellImplementation tapsell)
        {
            _tapsell = tapsell;
        }

        public string AdId { get; private set; }

        public void LoadRewardedVideoAd()
        {
            _tapsell.RequestAd(
                adId =>
                {
                    // AdId is kept after show clears _loadedAdId, so it still names the video just
                    // shown when its events arrive.
                    _loadedAdId = AdId = adId;
                    RewardedVideoAdLoaded?.Invoke(this, new RewardedVideoAdLoadedEventArgs());
                },
                error => RewardedVideoAdFailedToLoad?.Invoke(this, new RewardedVideoAdFailedToLoadEventArgs(error)));
        }

        public bool IsRewardedVideoAdLoaded()
        {
            // Null means no request has succeeded yet or the last loaded video was already shown.
            // A failed request does not touch this field.
            return _loadedAdId != null;
        }

        public void ShowRewardedVideoAd()
        {
            // With nothing loaded, nothing is shown and no event is raised.
            if (_loadedAdId == null)
                return;

            var adId = _loadedAdId;
            // Cleared before ShowAd, so a second show call made while the video plays returns
            // early instead of showing the same id again.
            _loadedAdId = null;
            _tapsell.ShowAd(adId,
                () => RewardedVideoAdOpened?.Invoke(this, new RewardedVideoAdOpenedEventArgs()),
                () => RewardedVideoAdCompleted?.Invoke(this, new RewardedVideoAdCompletedEventArgs()),
                () => RewardedVideoAdClosed?.Invoke(this, new RewardedVideoAdClosedEventArgs()));
        }
    }
}
