/*
 * Keeps the rewarded-video ad offers for the current user and runs each ad from the user's request
 * to the granted reward. InitializeAsync fetches the offers into Ads and asks the ad manager to
 * preload a video. ShowRewardedVideoAd checks the offer, registers a request with the ad service,
 * stores its id in _adRequestId and plays the video. The ad manager then raises events that drive
 * the rest. On completion the stored id is sent back to the service, and the returned payload is
 * dispatched by AdType to navigation and MessagingCenter messages. Load failures are retried a
 * limited number of times before being reported.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Ads;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views.Shared;
using Newtonsoft.Json;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class AdsViewModel : BindableBase
    {
        /// <summary>
        /// Request id from the most recent InitializeAdRequestAsync call. It is written just before
        /// the video is shown and read in OnRewardedVideoAdCompleted, so the completed request is
        /// the last one started.
        /// </summary>
        private long _adRequestId;
        /// <summary>
        /// Retries left after failed loads. Each failure uses one retry, and a successful load
        /// restores the full count of 10.
        /// </summary>
        private int _loadAttempts = 10;
        private ObservableCollection<AdBindingModel> _ads;
        private bool _initialized;
        private readonly IAdManager _adManager;
        private readonly IAdService _adService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;

        public AdsViewModel(IAdService adService, IAdManager adManager, ITelemetryService telemetryService, BMTNavigationService navigationService)
        {
            _adManager = adManager;
            _adService = adService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            // The handlers are attached once, here, so the rest of the ad flow is driven by ad
            // manager events rather than by return values.
            _adManager.RewardedVideoAdLoaded += OnRewardedVideoAdLoaded;
            _adManager.RewardedVideoAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
            _adManager.RewardedVideoAdOpened += OnRewardedVideoAdOpened;
            _adManager.RewardedVideoAdClosed += OnRewardedVideoAdClosed;
            _adManager.RewardedVideoAdCompleted += OnRewardedVideoAdCompleted;
        }

        #region bindingmodels

        public ObservableCollection<AdBindingModel> Ads
        {
            get => _ads;
            set => SetProperty(ref _ads, value);
        }

        public bool Initialized
        {
            get => _initialized;
            set => SetProperty(ref _initialized, value);
        }
        #endregion

        public async Task InitializeAsync()
        {
            try
            {
                // Offers are requested for the configured provider type and the signed-in user.
                var adsResponse = await _adService.GetAdsAsync((long)App.ConfigurationSettings.BeatMyTeamService.AdProviderTypeId, Settings.UserInfo.Id);

                // A null or empty response leaves Ads and Initialized unchanged, so Ads can still
                // be null afterwards.
                if (adsResponse != null && adsResponse.Any())
                {
                    Ads = new ObservableCollection<AdBindingModel>(adsResponse.Select(ad => new AdBindingModel(ad.AdId, ad.AdType, ad.Multiplier,
                            ad.Amount, ad.DailyCap, ad.RemainingRequests)));

                    Initialized = true;
                }
                // A video is preloaded even when no offers came back. It is skipped only when the
                // fetch throws.
                _adManager.LoadRewardedVideoAd();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        public AdBindingModel GetAdById(long adId)
        {
            return Ads.FirstOrDefault(ad => ad.AdId == adId);
        }

        public AdBindingModel GetAdByType(AdType adType)
        {
            return Ads.FirstOrDefault(ad => ad.AdType == adType);
        }

        public async void ShowRewardedVideoAd(long adId, long adReferenceId)
        {
            // The null check lets this method run before InitializeAsync has filled Ads. Otherwise
            // GetAdById would call FirstOrDefault on a null collection.
            var ad = Ads != null ? GetAdById(adId) : null;

            // A daily cap is checked before availability, so a capped offer shows the cap message
            // even if a video is loaded.
            if (ad != null && ad.DailyCapReached)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                Translations.Get("Oops"), Translations.Get("Ad daily cap reached"), false, true));
            }
            else if (ad == null || !_adManager.IsRewardedVideoAdLoaded())
            {
                // Reached when the id matches no offer or no video has finished loading yet.
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"), Translations.Get("There are no ads available, please try again later"), false, true));
            }
            else
            {
                // The spinner is turned on only on this branch, but the delayed SetLoading false
                // below runs on every branch.
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

                try
                {
                    // The server request must exist before the video plays. Its id is what
                    // CompleteAdRequestAsync later redeems, and it ties the offer, the item being
                    // rewarded (adReferenceId) and the provider's ad id together.
                    var adRequestId = await _adService.InitializeAdRequestAsync(new CreateAdRequestDto
                    {
                        UserId = Settings.UserInfo.Id,
                        AdId = adId,
                        AdReferanceId = adReferenceId,
                        ExternalAdId = _adManager.AdId
                    });

                    _adRequestId = adRequestId;

                    // If InitializeAdRequestAsync throws, this line is skipped, so no video is
                    // shown and _adRequestId keeps its previous value.
                    _adManager.ShowRewardedVideoAd();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                        Translations.Get("Oops"), Translations.Get("Something went wrong."), false, true));
                }
            }

            // After the 750 ms pause the spinner is cleared whatever happened above.
            // OnRewardedVideoAdOpened also clears it once the video appears.
            await Task.Delay(750);

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        #region events

        private void OnRewardedVideoAdLoaded(object sender, RewardedVideoAdLoadedEventArgs e)
        {
            // Only a load that follows at least one failure resets the counter. For example, after
            // three failures it goes from 7 back to 10.
            if (_loadAttempts < 10)
            {
                _loadAttempts = 10;
            }
        }

        private async void OnRewardedVideoAdFailedToLoad(object sender, RewardedVideoAdFailedToLoadEventArgs e)
        {
            // Starting from 10, ten consecutive failures each retry after one second and bring the
            // counter to 0. The eleventh failure lands in the else branch, is reported to
            // telemetry and stops the reloading.
            if (_loadAttempts > 0)
            {
                _loadAttempts--;

                await Task.Delay(1000);
                
                _adManager.LoadRewardedVideoAd();
            }
            else
            {
                // The provider name and any error text from the event go into the exception
                // message, because the exception is built only to be tracked.
                var message = $"Failed to load an ad from {App.ConfigurationSettings.BeatMyTeamService.AdProviderType}";

                if (!string.IsNullOrEmpty(e.ErrorMessage))
                {
                    message += $" with error message: {e.ErrorMessage}";
                }

                _telemetryService.TrackException(new Exception(message));
            }
        }

        private void OnRewardedVideoAdOpened(object sender, RewardedVideoAdOpenedEventArgs e)
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

            // Provider type id 1 starts loading the next video as soon as one opens; provider type
            // id 2 waits for the close instead. Either way, one reload follows each shown video.
            if (App.ConfigurationSettings.BeatMyTeamService.AdProviderTypeId == 1)
            {
                _adManager.LoadRewardedVideoAd();
            }
        }

        private void OnRewardedVideoAdClosed(object sender, RewardedVideoAdClosedEventArgs e)
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

            if (App.ConfigurationSettings.BeatMyTeamService.AdProviderTypeId == 2)
            {
                _adManager.LoadRewardedVideoAd();
            }
        }

        private async void OnRewardedVideoAdCompleted(object sender, RewardedVideoAdCompletedEventArgs e)
        {
            // The spinner covers the server round trip and the reward handling. It is cleared at
            // the end on every path, including failures.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                var adResponse = await _adService.CompleteAdRequestAsync(_adRequestId);
                // A null response or any status other than Success counts as a failure. In that
                // case the offer's remaining count is not updated and no reward is processed.
                if (adResponse != null && adResponse.Status == AdRequestStatus.Success)
                {
                    //update remaining requests for this type of ad
                    var ad = GetAdById(adResponse.AdId);
                    // Throws if the returned AdId is not in Ads, because GetAdById then returns null;
                    // the catch below reports it.
                    ad.UpdateRemainingRequests();

                    //process ad response
                    await ProcessAdResponse(adResponse);
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                        Translations.Get("Oops"), Translations.Get("Something went wrong."), false, true));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"), Translations.Get("Something went wrong."), false, true));
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        private async Task ProcessAdResponse(AdResponse adResponse)
        {
            // The payload is a JSON string whose shape depends on AdType. An AdType with no case
            // here is completed on the server, but nothing happens in the app.
            switch (adResponse.AdType)
            {
                case AdType.Multiplier:
                    var multiplierResponse = JsonConvert.DeserializeObject<ContestRewardMultiplierResponse>(adResponse.Payload);
                    await ProcessContestRewardMultiplierResponse(multiplierResponse);
                    break;
                case AdType.PackCardIncrease:
                    var cardsResponse = JsonConvert.DeserializeObject<PackCardsIncreaseResponse>(adResponse.Payload);
                    await ProcessPackCardsIncreaseResponse(cardsResponse);
                    break;
                case AdType.TrainingCooldown:
                    var trainingResponse = JsonConvert.DeserializeObject<TrainingCooldownSkipResponse>(adResponse.Payload);
                    await ProcessTrainingCooldownSkipResponse(trainingResponse);
                    break;
                case AdType.PackOpeningCooldown:
                    var packOpeningResponse = JsonConvert.DeserializeObject<PackOpeningTimerSkipResponse>(adResponse.Payload);
                    await ProcessPackOpeningTimerSkipResponse(packOpeningResponse);
                    break;
                // Free and paid pack timers share one payload type. They differ only by the
                // IsFreePack flag set in their handlers.
                case AdType.FreePackOpeningCooldown:
                    var freePackOpeningResponse = JsonConvert.DeserializeObject<PackOpeningTimerSkipResponse>(adResponse.Payload);
                    await ProcessFreePackOpeningTimerSkipResponse(freePackOpeningResponse);
                    break;
                case AdType.FreeDiamonds:
                    var freeDiamondsResponse = JsonConvert.DeserializeObject<FreeCurrencyResponse>(adResponse.Payload);
                    await ProcessFreeDiamondsResponse(freeDiamondsResponse);
                    break;
                case AdType.FreeCoins:
                    var freeCoinsResponse = JsonConvert.DeserializeObject<FreeCurrencyResponse>(adResponse.Payload);
                    await ProcessFreeCoinsResponse(freeCoinsResponse);
                    break;
                case AdType.FreeActiveMissionRefresh:
                    var freeActiveMissionRefreshResponse = JsonConvert.DeserializeObject<FreeActiveMissionRefreshResponse>(adResponse.Payload);
                    await ProcessFreeActiveMissionRefreshResponse(freeActiveMissionRefreshResponse);
                    break;
            }
        }

        private async Task ProcessContestRewardMultiplierResponse(ContestRewardMultiplierResponse response)
        {
            // The current page is left before the Rewards popup opens. The reward message is sent
            // only after both navigations have been awaited.
            await _navigationService.BackNavigate();
            await _navigationService.Navigate(new Rewards(), PageType.Popup, null, false);

            MessagingCenter.Send(response, MessagingEvents.SetAdsRewards);
        }

        private async Task ProcessPackCardsIncreaseResponse(PackCardsIncreaseResponse response)
        {
            await _navigationService.BackNavigate();
            await _navigationService.Navigate(new Rewards(), PageType.Popup, null, false);

            MessagingCenter.Send(response, MessagingEvents.SetAdsRewards);
        }

        private async Task ProcessTrainingCooldownSkipResponse(TrainingCooldownSkipResponse response)
        {
            // Only the contest type id is carried over, wrapped in a new binding model for the
            // training navigation message.
            MessagingCenter.Send(new VirtualContestBindingModel { ContestTypeId = response.ContestTypeId },
                MessagingEvents.NavigateTrainingAds);
        }

        private async Task ProcessPackOpeningTimerSkipResponse(PackOpeningTimerSkipResponse response)
        {
            // The flag is set on the deserialized payload itself before it is sent, so whoever
            // receives NavigateAdsPackOpen can tell the two timer-skip kinds apart.
            response.IsFreePack = false;

            MessagingCenter.Send(response, MessagingEvents.NavigateAdsPackOpen);
        }

        private async Task ProcessFreePackOpeningTimerSkipResponse(PackOpeningTimerSkipResponse response)
        {
            response.IsFreePack = true;

            MessagingCenter.Send(response, MessagingEvents.NavigateAdsPackOpen);
        }

        private async Task ProcessFreeDiamondsResponse(FreeCurrencyResponse response)
        {
            // Unlike the multiplier and pack-card rewards, currency rewards open the popup over
            // the current page without navigating back first.
            await _navigationService.Navigate(new Rewards(), PageType.Popup, null, false);

            MessagingCenter.Send(response, MessagingEvents.SetAdsRewards);
        }

        private async Task ProcessFreeCoinsResponse(FreeCurrencyResponse response)
        {
            await _navigationService.Navigate(new Rewards(), PageType.Popup, null, false);

            MessagingCenter.Send(response, MessagingEvents.SetAdsRewards);
        }

        private async Task ProcessFreeActiveMissionRefreshResponse(FreeActiveMissionRefreshResponse freeActiveMissionRefreshResponse)
        {
            // The payload is forwarded unchanged, with no navigation.
            MessagingCenter.Send(freeActiveMissionRefreshResponse, MessagingEvents.SkipMissionAds);
        }
        
        #endregion
    }
}
