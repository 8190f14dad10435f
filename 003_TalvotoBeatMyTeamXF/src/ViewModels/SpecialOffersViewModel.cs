/*
 * Drives the special-offers carousel. It loads the user's bundle groups from the bundle service,
 * keeps the "WeeklyPrize" group apart in WeeklyBUndles and publishes the rest as BundleGroups. A
 * one-second timer refreshes each group's remaining time and removes expired groups. Work starts
 * through MessagingCenter: SetSpecialOffers reloads the offers and BuyBundle starts a purchase. A
 * purchase has three steps (backend initiate, store purchase, backend complete) and then adds the
 * won prizes to the inventory caches. OldPlayerUpgradeBundleIds is shared between loading and
 * popup navigation, so only newly appearing player-upgrade groups open the popup.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class SpecialOffersViewModel : ViewModelBase
    {
        private ObservableCollection<BundleGroupBindingModel> _bundleGroups;
        private bool _isVisible;
        private int _carouselPosition;
        private int _indicatorCount;

        private readonly IBundleService _bundleService;
        private readonly IInAppPurchaseService _purchaseService;
        private readonly BMTNavigationService _navigationService;
        private readonly IGuestLoginService _IGuestLoginService;
        private readonly ITelemetryService _telemetryService;
        private readonly IInventoryPacksCachingService _inventoryPacksCachingService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;

        public ObservableCollection<BundleGroupBindingModel> BundleGroups
        {
            get => _bundleGroups;
            set => SetProperty(ref _bundleGroups, value);
        }

        public bool IsVisible
        {
            get => _isVisible;
            set => SetProperty(ref _isVisible, value);
        }

        public int CarouselPosition
        {
            get => _carouselPosition;
            set => SetProperty(ref _carouselPosition, value);
        }

        public int IndicatorCount
        {
            get => _indicatorCount;
            set => SetProperty(ref _indicatorCount, value);
        }

        /// <summary>
        /// Ids of the player-upgrade groups that were showing before the latest reload.
        /// NavigatePlayerUgpradeBundle treats any player-upgrade group whose id is missing from
        /// this list as new.
        /// </summary>
        private List<long> OldPlayerUpgradeBundleIds { get; set; }

        public DelegateCommand<object> CarouselPositionChangedCommand { get; }

        /// <summary>
        /// Holds the group named "WeeklyPrize" (matched case-insensitively), kept out of
        /// BundleGroups and sent to listeners through SetWeeklyBundleModel. It is replaced only
        /// when a group with a different id arrives.
        /// </summary>
        public BundleGroupBindingModel WeeklyBUndles { get; private set; }

        /// <summary>
        /// Set by the first tick of the timer, not when the timer is scheduled.
        /// SetSpecialOffersAsync also reads it, so the player-upgrade popup is skipped on any load
        /// that runs before the first tick.
        /// </summary>
        public bool IsTimerStarted { get; private set; }

        public bool IsNavigating { get; private set; }

        /// <summary>
        /// Despite the name, this only guards a SetSpecialOffersAsync run that is in progress. It
        /// is reset to false when the load ends, so every later SetSpecialOffers message reloads.
        /// </summary>
        public bool IsLoaded { get; private set; }

        public SpecialOffersViewModel(
            IBundleService bundleService,
            BMTNavigationService navigationService, IInventoryPacksCachingService inventoryPacksCachingService, IInventoryBoostersCachingService inventoryBoostersCachingService, IInventoryPersonsCachingService inventoryPersonsCachingService,
            ITelemetryService telemetryService, IGuestLoginService IGuestLoginService)
        {
            // Provider type id 5 resolves BazaarInAppPurchaseService from the Prism container, and
            // any other id resolves InAppPurchaseService. The choice is made once per view model
            // instance.
            if (App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId == 5)
                _purchaseService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(BazaarInAppPurchaseService)) as IInAppPurchaseService;
            else
                _purchaseService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(InAppPurchaseService)) as IInAppPurchaseService;
            _bundleService = bundleService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _IGuestLoginService = IGuestLoginService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            CarouselPositionChangedCommand = new DelegateCommand<object>(CarouselPositionChanged);
        }

        /// <summary>
        /// Moves the carousel to the index of the given group. An object that is not a
        /// BundleGroupBindingModel, or is not in BundleGroups, gives index -1 and leaves
        /// CarouselPosition unchanged.
        /// </summary>
        private void CarouselPositionChanged(object obj)
        {
            if (obj == null) return;
            try
            {
                var bundleGroup = obj as BundleGroupBindingModel;
                int indexOf = BundleGroups.IndexOf(bundleGroup);
                if (indexOf > -1) CarouselPosition = indexOf;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        public override void Subscribe()
        {
            // Stops repeated Subscribe calls from registering the handlers twice, which would run
            // each load or purchase once per registration.
            if (IsSubscribed) return;

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetSpecialOffers, async (obj) =>
            {
                await SetSpecialOffersAsync();
            });
            MessagingCenter.Subscribe<object, BundleBindingModel>(this, MessagingEvents.BuyBundle, async (obj, bundle) =>
            {
                await BuyBundleAsync(bundle);
            });
            IsSubscribed = true;
        }

        public override void Unsubscribe() { }

        /// <summary>
        /// Starts a repeating timer only when there is something to count down. The callback
        /// returns true, so it keeps firing every second.
        /// </summary>
        private void SetTimer()
        {

            if (IsTimerStarted) return;

            if (BundleGroups.Any() || WeeklyBUndles != null)
            {

                Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                {
                    IsTimerStarted = true;
                    // Each tick also tells other listeners to check the main banner timer.
                    MessagingCenter.Send<object>(this, MessagingEvents.CheckMainBannerTimer);

                    if (BundleGroups.Any())
                    {
                        foreach (var item in BundleGroups)
                        {
                            try
                            {
                                // TimeLeft is EndDate minus the current UTC time. For example, an
                                // EndDate 90 seconds away gives 00:01:30. Once the value drops
                                // under one second, the group is passed to TimesEnd.
                                item.TimeLeft = item.EndDate - DateTime.UtcNow;
                                // The removal is posted to the main thread, so the bound
                                // collection changes on the UI thread.
                                if (item.TimeLeft < TimeSpan.FromSeconds(1)) Device.BeginInvokeOnMainThread(() => TimesEnd(item));
                            }
                            catch (Exception ex)
                            {
                                _telemetryService.TrackException(ex);
                            }
                        }
                    }


                    if (WeeklyBUndles != null)
                    {
                        try
                        {
                            WeeklyBUndles.TimeLeft = WeeklyBUndles.EndDate - DateTime.UtcNow;
                            if (WeeklyBUndles.TimeLeft < TimeSpan.FromSeconds(1)) Device.BeginInvokeOnMainThread(() => TimesEnd(WeeklyBUndles));
                        }
                        catch (Exception ex)
                        {
                            _telemetryService.TrackException(ex);
                        }
                    }

                    return true;
                });
            }
        }

        /// <summary>
        /// Reloads all offers. It records the current player-upgrade ids before BundleGroups is
        /// replaced and rebuilds the list. It then sets visibility, indicator count and carousel
        /// position, may open the popup, starts the timer and broadcasts the new groups.
        /// </summary>
        private async Task SetSpecialOffersAsync()
        {

            try
            {
                if (IsLoaded) return;
                IsLoaded = true;

                OldPlayerUpgradeBundleIds = new List<long>();
                // The provider type id sent here is the same one that chose the purchase service
                // in the constructor.
                var bundleGroupsDataResult = await _bundleService.GetUserBundleGroupsAsync(Settings.UserInfo.Id, (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId);
                // On the first load BundleGroups is still null, so no old ids are recorded and
                // OldPlayerUpgradeBundleIds stays empty.
                if (BundleGroups != null && bundleGroupsDataResult != null && bundleGroupsDataResult.Any())
                {
                    var playerUpgrades = BundleGroups.Where(bg => bg.BundleType == BundleGroupType.PlayerUpgradeFreeBundle || bg.BundleType == BundleGroupType.PlayerUpgradeBundle);
                    if (playerUpgrades != null) OldPlayerUpgradeBundleIds = playerUpgrades.Select(bg => bg.Id).ToList();
                }

                BundleGroups = new ObservableCollection<BundleGroupBindingModel>();
                var temp = new ObservableCollection<BundleGroupBindingModel>();
                // If the service returned null, enumerating it throws here. The catch logs the
                // exception and BundleGroups stays as the empty collection assigned above.
                foreach (var userBundleGroup in bundleGroupsDataResult)
                {
                    // Names are compared after lower-casing both sides, so "weeklyprize" and
                    // "WEEKLYPRIZE" also match.
                    if (userBundleGroup.BundleGroup.Name.ToLower() == "WeeklyPrize".ToLower())
                    {
                        if (WeeklyBUndles == null || WeeklyBUndles.Id != userBundleGroup.Id)
                        {
                            WeeklyBUndles = new BundleGroupBindingModel(userBundleGroup);
                            MessagingCenter.Send<object, BundleGroupBindingModel>(this, MessagingEvents.SetWeeklyBundleModel, WeeklyBUndles);
                        }
                    }
                    else
                    {
                        if (!BundleGroups.Any(s => s.Id == userBundleGroup.Id))
                            temp.Add(new BundleGroupBindingModel(userBundleGroup));
                    }

                }
                // BundleGroups receives a whole new collection instead of being filled in place,
                // so bindings see one property change rather than one per item.
                BundleGroups = temp;
                // The carousel is hidden when only the weekly group came back, or no group at all.
                IsVisible = BundleGroups.Count > 0;

                IndicatorCount = BundleGroups.Count;
                if (BundleGroups.Count > 1)
                {
                    // With two or more groups, the position moves to the last index and then to 0.
                    // For example, with 3 groups it goes to 2 and then 0. This makes
                    // CarouselPosition change even when it was already 0.
                    CarouselPositionChanged(BundleGroups.Last());
                    CarouselPositionChanged(BundleGroups.First());
                }

                // The popup is considered only when the timer has ticked (so not on the first
                // load), the first-time flow is completed, the deck flag is off and a favorite
                // competition is set.
                if (IsTimerStarted && Settings.UserInfo.FtueCompleted && !Settings.IsDeck)
                {
                    if (Settings.UserInfo.FavoriteCompetitionId.HasValue)
                    {
                        await NavigatePlayerUgpradeBundle(BundleGroups);
                    }
                }
                // SetTimer returns early once the timer has ticked, so later reloads refresh data
                // without adding timers.
                SetTimer();
                MessagingCenter.Send(this, MessagingEvents.SetHeaderSpecialOffers);
                MessagingCenter.Send(BundleGroups, MessagingEvents.SetMainBundles);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            // Runs after success and after a caught exception alike, so a failed load does not
            // block later reloads.
            IsLoaded = false;
        }

        /// <summary>
        /// Removes by reference, so only a group that is in BundleGroups is affected. Any other
        /// object leaves the collection unchanged.
        /// </summary>
        private void TimesEnd(BundleGroupBindingModel obj)
        {
            var governByPlayer = BundleGroups.FirstOrDefault(b => b == obj);
            if (governByPlayer != null) BundleGroups.Remove(governByPlayer);
        }

        /// <summary>
        /// Sets IsNavigating and opens the special-offers popup when the model holds player-upgrade
        /// groups whose ids are not in OldPlayerUpgradeBundleIds. The popup receives only those new
        /// groups.
        /// </summary>
        private async Task NavigatePlayerUgpradeBundle(ObservableCollection<BundleGroupBindingModel> model)
        {
            IsNavigating = true;
            if (model.Where(p => p.BundleType == BundleGroupType.PlayerUpgradeBundle || p.BundleType == BundleGroupType.PlayerUpgradeFreeBundle).Any())
            {
                // Only player-upgrade groups not seen before count here.
                var newPersons = model.Where(m => (m.BundleType == BundleGroupType.PlayerUpgradeBundle || m.BundleType == BundleGroupType.PlayerUpgradeFreeBundle) && !OldPlayerUpgradeBundleIds.Contains(m.Id));
                if (newPersons != null && newPersons.Any())
                {
                    await _navigationService.Navigate(new SpecialOffersPopup(), PageType.Popup);
                    // The new groups are copied into a fresh collection, so later additions to or
                    // removals from BundleGroups do not change the popup's list.
                    MessagingCenter.Send(new SpecialOffersPopupModel { Items = new ObservableCollection<BundleGroupBindingModel>(newPersons), Type = SpecialOffersPopupType.PlayerUpgradeBundle },
                        MessagingEvents.SetSpecialOffersPopup);
                }
            }
        }

        /// <summary>
        /// Buys one bundle. CanExecute blocks a second purchase while one is running, and a guest
        /// user stops the flow before anything is shown or sent.
        /// </summary>
        private async Task BuyBundleAsync(BundleBindingModel bundle)
        {
            if (!CanExecute) return;
            CanExecute = false;

            // When the guest check returns true, the purchase is abandoned and CanExecute is
            // restored at once, without toggling the loading indicator.
            if (await _IGuestLoginService.CheckGuestLogin())
            {
                CanExecute = true;
                return;

            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
            try
            {

                // Step 1: the backend records a pending purchase for this user bundle and returns
                // the PurchaseId that step 3 refers back to.
                var initiatePurchase = await _bundleService.InitiateBundlePurchaseAsync(
                    new InitiateBundlePurchaseDto()
                    {
                        UserId = Settings.UserInfo.Id,
                        UserBundleId = bundle.Id,
                        ProviderTypeId = App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId
                    });
                if (initiatePurchase != null)
                {
                    if (initiatePurchase.Succeeded)
                    {
                        // Step 2: the store purchase uses the lower-cased bundle name as the
                        // product id, together with the bundle's price amount and currency.
                        var purchase = await _purchaseService.PurchaseProductAsync(bundle.Name.ToLower(), bundle.PurchasePriceAmount, bundle.PurchaseCurrency.ToString());
                        if (purchase != null)
                        {
                            if (purchase.Succeeded)
                            {
                                // Step 3: the backend receives the store's purchase id, and
                                // TestPurchase is true for every environment other than
                                // Production. A null PurchaseId from step 1 makes .Value throw,
                                // and the catch then shows the error message.
                                var completePurchase = await _bundleService.CompleteBundlePurchaseAsync(new CompleteBundlePurchaseDto()
                                {
                                    UserId = Settings.UserInfo.Id,
                                    PurchaseId = initiatePurchase.PurchaseId.Value,
                                    ProviderTypeId = (long)App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId,
                                    PurchaseExternalId = purchase.PurchaseId,
                                    TestPurchase = App.ConfigurationSettings.BeatMyTeamService.Environment != Environment.Production
                                });
                                if (completePurchase != null)
                                {
                                    if (completePurchase.Succeeded)
                                    {
                                        bundle.IsPurchased = true;
                                        _telemetryService.TrackFacebookEvent($"bmt_bundle_purchase_{bundle.Name}");
                                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Purchase Status"), Translations.Get("Purchase successfully completed."), false));

                                        // Update Inventory
                                        foreach (var prizeWon in completePurchase.Prizes)
                                        {
                                            // Each prize goes to the inventory cache for its
                                            // prize-type category, always passing PackId.
                                            // Categories other than packs, boosters and persons
                                            // are skipped.
                                            switch (prizeWon.PrizeType.PrizeType.GetCategory())
                                            {
                                                case PrizeTypeCategory.Packs:
                                                    await _inventoryPacksCachingService.AddNew(prizeWon.PackId);
                                                    break;
                                                case PrizeTypeCategory.Boosters:
                                                    await _inventoryBoostersCachingService.AddNew(prizeWon.PackId);
                                                    break;
                                                case PrizeTypeCategory.Persons:
                                                    await _inventoryPersonsCachingService.AddNew(prizeWon.PackId);
                                                    break;
                                            }
                                        }

                                        // Only a WeeklyDynamicPack purchase asks listeners to show
                                        // the next bundle.
                                        if (bundle.Type == BundleType.WeeklyDynamicPack)
                                        {
                                            MessagingCenter.Send<object>(this, MessagingEvents.ShowNextBundle);
                                        }

                                        // After a successful purchase, navigation goes back from
                                        // the SpecialOffersPopup.
                                        await _navigationService.BackNavigate(nameof(SpecialOffersPopup));
                                    }
                                    else
                                    {
                                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                                    }
                                }
                                else
                                {
                                    _telemetryService.TrackException(new Exception($"completeBundlePurchaseResult is null for UserId : {Settings.UserInfo.Id}"));
                                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                                }
                            }
                            else
                            {
                                // A failed store purchase shows an error only when an error code
                                // is present and is not a user cancel. A cancel, or a failure with
                                // no code, ends silently.
                                if (purchase.PurchaseError.HasValue && purchase.PurchaseError.Value != Plugin.InAppBilling.PurchaseError.UserCancelled)
                                {
                                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                                }
                            }
                        }
                        else
                        {
                            _telemetryService.TrackException(new Exception($"initiateBundlePurchaseResult is null for UserId : {Settings.UserInfo.Id}"));
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                        }
                    }
                    else
                    {
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                    }
                }
                else
                {
                    _telemetryService.TrackException(new Exception($"initiateBundlePurchaseResult is null for UserId : {Settings.UserInfo.Id}"));
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
            }
            // Reached after every outcome, including caught exceptions, so the loading indicator
            // is hidden and purchases are enabled again.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            CanExecute = true;
        }
    }

}
