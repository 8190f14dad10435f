/*
 * Drives an inventory screen with three carousels (persons, boosters and packs) held on Model.
 * Init loads all three from caching services, each first polled until the service reports
 * Initialized, and maps the DTOs into binding models. Subscribe then registers MessagingCenter
 * handlers and cache callbacks that patch those collections in place as items are added, removed,
 * updated or refreshed. Commands and messages run the flows that call the server: opening packs
 * (directly or after a rewarded ad), upgrading every eligible person with a coin-purchase
 * fallback, and adjusting booster counts. A shared CanExecute flag is cleared while a tap or
 * carousel change is handled and set back afterwards.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.Resources;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.Views.Components.Inventory;
using LV = Talvoto.BeatMyTeam.API.DTOs.CoreService;
using BoosterType = Talvoto.BeatMyTeam.API.DTOs.Enums.BoosterType;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism.Commands;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class InventoryViewModel : ViewModelBase
    {
        private readonly ISyncService _syncService;
        private readonly IShopService _shopService;
        /// <summary>
        /// Supplies the ad definitions used to decide which locked packs can be opened by watching
        /// an ad; CheckAds waits for its Initialized flag before reading it.
        /// </summary>
        private readonly AdsViewModel _adsViewModel;
        /// <summary>
        /// Only used to refresh menu indicators after the person list changes, from UpdatePersonUI.
        /// </summary>
        private readonly MenuViewModel _menuViewModel;
        private readonly ITelemetryService _telemetryService;
        private readonly IInventoryService _inventoryService;
        private readonly BMTNavigationService _navigationService;
        /// <summary>
        /// Pack, person and booster caches are the data source for the carousels; each exposes
        /// Initialized, Get, Refresh and change callbacks that SubscribePackCache,
        /// SubscribePersonCache and SubscribeBoosterCache hook.
        /// </summary>
        private readonly IInventoryPacksCachingService _inventoryPacksService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersService;

        public InventoryBindingModel Model { get; }
        public DelegateCommand BuyCoinCommand { get; }
        public DelegateCommand UpgradeAllCommand { get; }
        public DelegateCommand ClearSelectedCommand { get; }
        public DelegateCommand PacksTabTappedCommand { get; }
        public DelegateCommand PersonsTabTappedCommand { get; }
        public DelegateCommand BoostersTabTappedCommand { get; }
        public DelegateCommand<object> CarouselPositionChangedCommand { get; }

        /// <summary>
        /// Tab handlers clear the other two tab flags and move the carousel to the matching page:
        /// position 0 is persons, 1 boosters and 2 packs. CarouselPositionChanged does the reverse
        /// mapping from the visible item.
        /// </summary>
        private void PackTabTapped()
        {
            Model.TabPersonsIsActive = false;
            Model.TabBoostersIsActive = false;
            Model.CarouseViewPosition = 2;
            Model.TabPacksIsActive = true;
        }

        private void ClearSelected()
        {
            // Hides the person detail panel without touching the lists; the selection itself lives
            // in InventoryPersonSelected.
            Model.PersonCarouseBindingModel.InventoryPersonSelected.Hide();
        }

        /// <summary>
        /// Recomputes the person carousel header from both lists: PersonsTest is what is shown and
        /// UnFilteredPersons is everything owned. With 12 shown out of 40, Detail becomes "12 / 40"
        /// and ShowMoreVisible is true; it is false only when the counts match.
        /// </summary>
        private void UpdatePersonUI()
        {
            var persons = Model.PersonCarouseBindingModel.PersonsTest;
            var unFilteredPersons = Model.PersonCarouseBindingModel.UnFilteredPersons;

            Model.PersonCarouseBindingModel.Detail = $"{persons.Count} / {unFilteredPersons.Count()}";
            Model.PersonCarouseBindingModel.ShowMoreVisible = unFilteredPersons.Count() == persons.Count ? false : true;
            // Upgrade-all is offered when any owned, non-legacy person is upgradeable; the
            // max-level filter used later by NavigateUpgradeAll and UpgradeAll is not applied
            // here.
            Model.PersonCarouseBindingModel.UpgradeAllVisible = unFilteredPersons.Where(p => p.Upgradeable && !p.IsLegacy).Count() > 0;

            _menuViewModel.UpdateIndicators();
        }

        private void PersonsTabTapped()
        {
            Model.TabPacksIsActive = false;
            Model.TabBoostersIsActive = false;
            Model.CarouseViewPosition = 0;
            Model.TabPersonsIsActive = true;
            // Tapping the persons tab also asks listeners to scroll the person list back to its
            // start.
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        private void BoostersTabTapped()
        {
            Model.TabPacksIsActive = false;
            Model.TabPersonsIsActive = false;
            Model.CarouseViewPosition = 1;
            Model.TabBoostersIsActive = true;
        }

        /// <summary>
        /// Runs once from Init, after every pack UI refresh and every minute from the timer set up
        /// in Subscribe, so TimerText and UnlockPrice change in one-minute steps.
        /// </summary>
        private void SetPackUnlockTimer()
        {
            try
            {
                // Only locked packs that carry an unlock time take part; packs without one keep
                // their state.
                var timerExpiredCards = Model.PackCarouseBindingModel.Packs?.Where(p => p.IsLocked && p.UnlockDateTime != null);

                if (timerExpiredCards != null)
                {
                    foreach (var card in timerExpiredCards)
                    {
                        // Anything with under one second left, including times already in the
                        // past, counts as expired and the pack is unlocked locally with its ad and
                        // timer flags cleared.
                        if (card.UnlockDateTime.Value - DateTime.UtcNow < TimeSpan.FromSeconds(1))
                        {
                            card.IsAds = false;
                            card.IsTimer = false;
                            card.IsLocked = false;
                        }
                        else
                        {
                            card.TimerText = Converter.ToTimeRemaining(card.UnlockDateTime.Value);

                            // update price for BYU packs
                            if (card.Type != LV.PackType.Nakkipaketti)
                            {
                                // Price grows with remaining minutes to the power 0.75, scaled by
                                // 0.95 and rounded. With 16 minutes left, 16^0.75 is 8, times 0.95
                                // is 7.6, so UnlockPrice becomes 8.
                                card.UnlockPrice = Math.Round(0 + 0.95 * Math.Pow((card.UnlockDateTime.Value - DateTime.UtcNow).TotalMinutes, 0.75));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop is only logged, so packs later in the sequence may keep
                // stale timer text until the next run.
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Called for the OnBoosterRemoved message, so a removal elsewhere adds one copy here;
        /// RemoveBooster is the counterpart for OnBoosterAdded. Both expect the id to be present in
        /// Boosters.
        /// </summary>
        private void AddBooster(long boosterId)
        {
            var booster = Model.BoosterCarouseBindingModel.Boosters.FirstOrDefault(b => b.Id == boosterId);
            booster.Copies++;
        }

        private void RemoveBooster(long boosterId)
        {
            var booster = Model.BoosterCarouseBindingModel.Boosters.FirstOrDefault(b => b.Id == boosterId);
            booster.Copies--;
        }

        private void SetInventoryTab(InventoryTab obj)
        {
            // The tab can be requested by a message from any thread, and the handlers change bound
            // properties, so the switch runs on the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                switch (obj)
                {
                    case InventoryTab.Persons:
                        PersonsTabTapped();
                        break;
                    case InventoryTab.Boosters:
                        BoostersTabTapped();
                        break;
                    case InventoryTab.Packs:
                        PackTabTapped();
                        break;
                    default:
                        break;
                }
            });
        }

        /// <summary>
        /// Chooses the active tab from the runtime type of the item the carousel now shows: the
        /// person carousel model selects persons, the booster model selects boosters and any other
        /// type selects packs. obj must be non-null because GetType is called on it.
        /// </summary>
        private void CarouselPositionChanged(object obj)
        {
            CanExecute = false;
            Model.TabPacksIsActive = false;
            Model.TabPersonsIsActive = false;
            Model.TabBoostersIsActive = false;

            var type = obj.GetType();

            if (type == typeof(InventoryPersonCarouselBindingModel))
            {
                Model.TabPersonsIsActive = true;
            }
            else if (type == typeof(InventoryBoosterCarouselBindingModel))
            {
                Model.TabBoostersIsActive = true;
            }
            else
            {
                Model.TabPacksIsActive = true;
            }
            CanExecute = true;
        }

        /// <summary>
        /// Applies a booster purchase locally: the bought type gains Quantity copies and the
        /// booster used as payment loses the price. Buying 2 FanSupport for 10 adds 2 FanSupport
        /// and removes 10 StarFilter; buying DivisionFanSupport takes the price from FanSupport
        /// instead.
        /// </summary>
        private void UpdateBoosterCount(BoosterInfoViewModel o)
        {
            var item = Model.BoosterCarouseBindingModel
                .Boosters
                .FirstOrDefault(b => b.Id == o.Model.Id);

            item.Copies = item.Copies + o.Model.Quantity;


            switch (item.Type)
            {
                case BoosterType.FanSupport:
                    var starFilter = Model.BoosterCarouseBindingModel
                        .Boosters
                        .FirstOrDefault(b => b.Type == BoosterType.StarFilter);

                    // The price is truncated to int before subtraction, and the code expects a
                    // StarFilter entry to exist in Boosters.
                    starFilter.Copies -= (int)o.Model.PurchasePriceAmount.Value;
                    break;
                case BoosterType.DivisionFanSupport:
                    var fanSup = Model.BoosterCarouseBindingModel
                        .Boosters
                        .FirstOrDefault(b => b.Type == BoosterType.FanSupport);

                    fanSup.Copies -= (int)o.Model.PurchasePriceAmount.Value;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Answers a BoosterInfoViewModel query by sending back the copy count of the booster that
        /// pays for the given one, using the same pairing as UpdateBoosterCount; other booster
        /// types and unknown ids get no reply.
        /// </summary>
        private void CheckFanSupportBoosterCount(BoosterInfoViewModel o)
        {
            var fanSupBooster = Model.BoosterCarouseBindingModel
                .Boosters
                .FirstOrDefault(b => b.Id == o.Model.Id);

            if (fanSupBooster != null)
            {
                switch (fanSupBooster.Type)
                {
                    case BoosterType.FanSupport:
                        var starFilter = Model.BoosterCarouseBindingModel
                            .Boosters
                            .FirstOrDefault(b => b.Type == BoosterType.StarFilter);

                        MessagingCenter.Send(this, MessagingEvents.ReturnFanSupportBoosterCount, starFilter.Copies);
                        break;
                    case BoosterType.DivisionFanSupport:
                        var fanSup = Model.BoosterCarouseBindingModel
                            .Boosters
                            .FirstOrDefault(b => b.Type == BoosterType.FanSupport);

                        MessagingCenter.Send(this, MessagingEvents.ReturnFanSupportBoosterCount, fanSup.Copies);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Swaps a changed person into both lists at the index the old entry occupied, matched by
        /// Id, so the visible order does not jump; lists without a match are left as they are.
        /// </summary>
        private void UpdatePersonModel(InventoryPersonTestBinding model)
        {
            CanExecute = false;

            var item = Model.PersonCarouseBindingModel.PersonsTest.FirstOrDefault(person => person.Id == model.Id);

            if (item != null)
            {
                var index = Model.PersonCarouseBindingModel.PersonsTest.IndexOf(item);
                Model.PersonCarouseBindingModel.PersonsTest.Remove(item);
                Model.PersonCarouseBindingModel.PersonsTest.Insert(index, model);
            }

            var iPerson = Model.PersonCarouseBindingModel.UnFilteredPersons.FirstOrDefault(person => person.Id == model.Id);

            if (iPerson != null)
            {
                var index = Model.PersonCarouseBindingModel.UnFilteredPersons.IndexOf(iPerson);
                Model.PersonCarouseBindingModel.UnFilteredPersons.Remove(iPerson);
                Model.PersonCarouseBindingModel.UnFilteredPersons.Insert(index, model);
            }

            UpdatePersonUI();
            CanExecute = true;
        }

        /// <summary>
        /// Tapping the person who is already selected hides the panel and returns with CanExecute
        /// set back to true. Tapping any other person selects it at its position in the filtered list.
        /// </summary>
        private void InventoryPersonTapped(InventoryPersonTestBinding model)
        {
            CanExecute = false;
            if (Model.PersonCarouseBindingModel.InventoryPersonSelected.BindingContext != null &&
                Model.PersonCarouseBindingModel.InventoryPersonSelected.IsEnabled &&
                Model.PersonCarouseBindingModel.InventoryPersonSelected.BindingContext == model)
            {
                Model.PersonCarouseBindingModel.InventoryPersonSelected.Hide();
                Model.PersonCarouseBindingModel.PersonsTest.FirstOrDefault(p => p.Id == model.Id);
                CanExecute = true;
                return;
            }
            else
            {
                var index = Model.PersonCarouseBindingModel.PersonsTest.IndexOf(model);
                Model.PersonCarouseBindingModel.InventoryPersonSelected.Set(model, index);
            }
            CanExecute = true;
        }

        /// <summary>
        /// Loads the three inventories concurrently; each loader waits for its own cache, so Init
        /// finishes only when all three caches are ready. The timer pass runs last because it needs
        /// the pack list that SetInventoryPacks assigns.
        /// </summary>
        public async Task Init()
        {
            await Task.WhenAll(new List<Task>
            {
                SetInventoryPersons(),
                SetInventoryBoosters(),
                SetInventoryPacks()
            });
            SetPackUnlockTimer();
        }

        /// <summary>
        /// Marks which locked packs show an ad option. Packs of type Nakkipaketti use the
        /// instant-open ad, every other type uses the timer-skip ad, and a pack is offered an ad
        /// only while it is locked and that ad's daily cap is not reached.
        /// </summary>
        private async Task CheckAds()
        {
            // Polls every 100 ms until the ads view model is ready; there is no timeout, so this
            // waits as long as initialization takes.
            while (!_adsViewModel.Initialized)
            {
                await Task.Delay(100);
            }

            try
            {
                var unlockAd = _adsViewModel.GetAdByType(AdType.PackOpeningTimerSkip);
                var instantOpenAd = _adsViewModel.GetAdByType(AdType.PackOpeningInstant);

                foreach (var pack in Model.PackCarouseBindingModel.Packs)
                {
                    if (pack.Type == LV.PackType.Nakkipaketti)
                    {
                        if (pack.IsLocked && !instantOpenAd.DailyCapReached)
                        {
                            pack.IsAds = true;
                            pack.AdsId = instantOpenAd.AdId;
                        }
                        else
                        {
                            // IsAds is reset explicitly so a pack that was offered an ad loses it
                            // once it unlocks or the cap is hit; AdsId is left as it was.
                            pack.IsAds = false;
                        }
                    }
                    else
                    {
                        if (pack.IsLocked && !unlockAd.DailyCapReached)
                        {
                            pack.IsAds = true;
                            pack.AdsId = unlockAd.AdId;
                        }
                        else
                        {
                            pack.IsAds = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Buys exactly the coins UpgradeAll found missing and, on success, retries the upgrade.
        /// Loading is switched on for the whole call and off at the end whether the purchase
        /// succeeded, failed or threw.
        /// </summary>
        private async Task BuyCoins()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
            
            try
            {
                var buyCoinsResult = await _shopService.BuyCoinsAsync(new BuyCoinsDto
                {
                    CoinAmount = Model.MissingCoins,
                    UserId = Settings.UserInfo.Id
                });

                if (buyCoinsResult.Status == BuyCoinsStatus.Success)
                {
                    // Waits 750 ms before closing the popup and retrying the upgrade, as the
                    // inline note says, so the purchase is processed first.
                    await Task.Delay(750); // take time to process
                    await _navigationService.BackNavigate();
                    await UpgradeAll();
                }
                else
                {
                    // A non-success status is reported to the user as not having enough diamonds
                    // rather than as a generic error.
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No_Enough_Dimond"), true, true, null));
                }
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                _telemetryService.TrackException(ex);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Upgrades every owned person that is upgradeable, not legacy and not at max level, in one
        /// server call. On success it refreshes the person cache, closes the confirmation popup and
        /// shows the goal points earned; on insufficient coins it prices the shortfall and opens
        /// the purchase popup.
        /// </summary>
        private async Task UpgradeAll()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                var upgradeableIds = Model.PersonCarouseBindingModel.UnFilteredPersons.Where(p => p.Upgradeable && !p.IsLegacy && !p.IsMaxLevel).Select(p => p.Id).ToList();
                var upgradeAllPersonAmountResult = await _inventoryService.UpgradePersonsToMaxAsync(new Talvoto.BeatMyTeam.API.DTOs.CoreService.UpgradeInventoryPersonsToMaxDto
                {
                    UserId = Settings.UserInfo.Id,
                    InventoryPersonIds = upgradeableIds
                });

                // A null result returns early, so loading is cleared here because the return skips
                // the final SetLoading at the end of the method.
                if (upgradeAllPersonAmountResult == null)
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                    return;
                }

                if (upgradeAllPersonAmountResult.Status == Talvoto.BeatMyTeam.API.DTOs.CoreService.UpgradeInventoryPersonsToMaxStatus.Ok)
                {
                    // The refresh makes the cache raise its refreshed callback, which rebuilds
                    // both person lists through GetAllInventoryPersons.
                    await _inventoryPersonsService.Refresh();
                    await _navigationService.BackNavigate();
                    await _navigationService.Navigate(new InventoryUpgradeAllGPs(upgradeAllPersonAmountResult.GoalPointsEarned.Value), PageType.Popup);
                    MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
                }
                else if (upgradeAllPersonAmountResult.Status == Talvoto.BeatMyTeam.API.DTOs.CoreService.UpgradeInventoryPersonsToMaxStatus.InsufficientCoinsError)
                {
                    // Asks the server for the full coin cost of the same ids and subtracts the
                    // user's balance. With a cost of 500 and 320 coins, MissingCoins is 180, which
                    // is then converted into the diamond price shown in the popup.
                    var coins = await _inventoryService.UpgradePersonsToMaxAmountAsync(new Talvoto.BeatMyTeam.API.DTOs.CoreService.UpgradeInventoryPersonsToMaxDto
                    {
                        UserId = Settings.UserInfo.Id,
                        InventoryPersonIds = upgradeableIds.ToList()
                    });

                    Model.MissingCoins = coins - Settings.UserInfo.Coins;
                    Model.DiamondCost = Converter.ConvertCoinsToDiamonds(Model.MissingCoins);

                    // Navigates back to the page registered as InventoryUpgradeAll before pushing
                    // the MissingCoins popup, whose buy action is BuyCoinCommand, which leads back
                    // into this method.
                    await _navigationService.BackNavigate("InventoryUpgradeAll");
                    await _navigationService.Navigate(new MissingCoins(Model.MissingCoins, Model.DiamondCost, BuyCoinCommand), PageType.Popup);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Recounts unlocked packs for the header, then reruns the timer and ad checks so the new
        /// or changed packs get the right flags; with no pack list yet it does nothing.
        /// </summary>
        private async Task RefreshPackUI()
        {
            if (Model.PackCarouseBindingModel.Packs != null)
            {
                Model.PackCarouseBindingModel.Detail = $"{Model.PackCarouseBindingModel.Packs?.Count(x => !x.IsLocked)} / {Model.PackCarouseBindingModel.Packs?.Count}";
                SetPackUnlockTimer();
                await CheckAds();
            }
        }

        /// <summary>
        /// Builds a fresh collection from the cache and replaces Packs as a whole, so views bound
        /// to the old collection see a new one rather than per-item changes. The header becomes
        /// unlocked over total, e.g. "3 / 5".
        /// </summary>
        private async Task SetInventoryPacks()
        {
            while (!_inventoryPacksService.Initialized)
            {
                await Task.Delay(100);
            }

            try
            {
                var packs = _inventoryPacksService.Get().ToList();

                var mappedPacks = new ObservableCollection<InventoryPackBindingModel>();
                for (int i = 0; i < packs.Count; i++)
                {
                    var vm = new InventoryPackBindingModel(packs[i]);
                    mappedPacks.Add(vm);
                }

                Model.PackCarouseBindingModel.Packs = mappedPacks;
                Model.PackCarouseBindingModel.Detail = $"{mappedPacks.Count(x => !x.IsLocked)} / {mappedPacks.Count}";

                // Ad flags depend on the new IsLocked values, so CheckAds runs only after the
                // collection is assigned.
                await CheckAds();
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private async Task OnPersonsRefreshed()
        {
            await SetInventoryPersons();
        }

        /// <summary>
        /// Prices an upgrade of every eligible person before confirming. A positive cost opens the
        /// InventoryUpgradeAll popup with the cost, the person count and UpgradeAllCommand; zero or
        /// less is logged and shown as a generic error.
        /// </summary>
        private async Task NavigateUpgradeAll()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                var upgradeable = Model.PersonCarouseBindingModel.UnFilteredPersons.Where(p => p.Upgradeable && !p.IsLegacy && !p.IsMaxLevel);
                // upgradeableIds is a deferred query over UnFilteredPersons, so ToList and Count
                // each enumerate the list again at the moment they are called.
                var upgradeableIds = upgradeable.Select(p => p.Id);

                var coins = await _inventoryService.UpgradePersonsToMaxAmountAsync(new Talvoto.BeatMyTeam.API.DTOs.CoreService.UpgradeInventoryPersonsToMaxDto
                {
                    UserId = Settings.UserInfo.Id,
                    InventoryPersonIds = upgradeableIds.ToList()
                });

                if (coins > 0)
                {
                    await _navigationService.Navigate(new InventoryUpgradeAll(coins, upgradeableIds.Count(), UpgradeAllCommand), PageType.Popup);
                }
                else
                {
                    _telemetryService.TrackException(new Exception($"result is 0 for _inventoryService.UpgradePersonsToMaxAmountAsync {Settings.UserInfo.Id}"));
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Rebuilding the boosters is queued on the sync service with the value 100 rather than
        /// awaited, so this returns before the boosters change; RefreshCachedPersons and
        /// RefreshCachedBoosters are queued the same way.
        /// </summary>
        private async Task OnBoostersRefreshed()
        {
            _syncService.AddSyncJob(async () =>
            {
                await SetInventoryBoosters();
            }, 100);
        }

        /// <summary>
        /// Waits for the person cache, rebuilds both person lists with IsLoading set around the
        /// work, then requests a scroll reset on the UI thread. Failures are logged only.
        /// </summary>
        private async Task SetInventoryPersons()
        {
            while (!_inventoryPersonsService.Initialized)
            {
                await Task.Delay(100);
            }

            try
            {
                Model.PersonCarouseBindingModel.IsLoading = true;
                await GetAllInventoryPersons();
                Model.PersonCarouseBindingModel.IsLoading = false;

                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Forces the person cache to reload before rebuilding the lists; the reset message is sent
        /// here as well as inside SetInventoryPersons.
        /// </summary>
        private async Task RefreshCachedPersons()
        {
            _syncService.AddSyncJob(async () =>
            {
                await _inventoryPersonsService.Refresh();
                await SetInventoryPersons();

                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
                });
            }, 100);
        }

        /// <summary>
        /// A division change affects which booster types are available, so it triggers a queued
        /// reload of the booster cache and a rebuild.
        /// </summary>
        private async Task RefreshPromotionData()
        {
            await RefreshCachedBoosters();
        }

        /// <summary>
        /// Builds one booster entry per non-automatic booster type. An owned booster is built from
        /// its inventory record; an unowned type gets a flag that is true only when the user's
        /// division level is below the type's unlock level, e.g. division 2 against unlock level 3.
        /// </summary>
        private async Task SetInventoryBoosters()
        {
            while (!_inventoryBoostersService.Initialized)
            {
                await Task.Delay(100);
            }

            try
            {
                var boosterTypes = _inventoryBoostersService.GetBoosterTypes().Where(b => !b.IsAutomatic).ToList();
                var inventoryBoosters = _inventoryBoostersService.Get();

                var inventoryBoosterVMs = new ObservableCollection<InventoryBoosterBindingModel>();
                foreach (var booster in boosterTypes)
                {
                    var inventoryBooster = inventoryBoosters.FirstOrDefault(ib => ib.Booster.Id == booster.Id);

                    if (inventoryBooster != null)
                    {
                        inventoryBoosterVMs.Add(new InventoryBoosterBindingModel(inventoryBooster));
                    }
                    else if ((int)Settings.UserInfo.DivisionLevel >= (int)booster.UnlockDivisionLevel)
                    {
                        inventoryBoosterVMs.Add(new InventoryBoosterBindingModel(booster, false));
                    }
                    else
                    {
                        inventoryBoosterVMs.Add(new InventoryBoosterBindingModel(booster, true));
                    }
                }

                Model.BoosterCarouseBindingModel.Boosters = inventoryBoosterVMs;
                // Header counts entries whose Locked is false over all entries, so it reflects
                // every shown booster type, owned or not.
                Model.BoosterCarouseBindingModel.Detail = $"{inventoryBoosterVMs.Count(x => !x.Locked)} / {inventoryBoosterVMs.Count}";
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private async Task RefreshCachedBoosters()
        {
            _syncService.AddSyncJob(async () =>
            {
                await _inventoryBoostersService.Refresh();
                await SetInventoryBoosters();
            }, 100);
        }

        /// <summary>
        /// Rebuilds both person lists from the cache. Because models is a deferred query,
        /// PersonsTest and UnFilteredPersons each run it separately and hold different binding
        /// instances for the same DTO; entries are matched by Id across the two lists, never by
        /// reference.
        /// </summary>
        private async Task GetAllInventoryPersons()
        {
            var personDtos = _inventoryPersonsService.Get();

            var models = from dto in personDtos
                         select new InventoryPersonTestBinding(dto);

            Model.PersonCarouseBindingModel.PersonsTest = new ObservableCollection<InventoryPersonTestBinding>(models);
            Model.PersonCarouseBindingModel.UnFilteredPersons = models.ToList();

            // Header, menu indicators, the loaded message and the scroll reset only follow when
            // the cache returned a sequence.
            if (personDtos != null)
            {
                UpdatePersonUI();
                MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
                });
            }
        }

        /// <summary>
        /// Clears CanExecute while a pack tap is handled. An ad-enabled pack starts a rewarded
        /// video for its AdsId and pack Id and returns at once; the NavigateAdsPackOpen handler
        /// opens the pack when a PackOpeningTimerSkipResponse arrives. Any other pack goes straight
        /// to OpenPack.
        /// </summary>
        private async Task CheckIsAdPackOpen(InventoryPackBindingModel model)
        {
            if (CanExecute)
            {
                CanExecute = false;
            }

            if (model.IsAds)
            {
                // get ad start
                _adsViewModel.ShowRewardedVideoAd(model.AdsId, model.Id);
            }
            else
            {
                await OpenPack(model);
            }

            CanExecute = true;
        }

        /// <summary>
        /// Chooses what a pack tap does: unowned packs and locked owned packs that are not
        /// Nakkipaketti show PackInfo; locked Nakkipaketti packs do nothing; unlocked owned packs
        /// are opened on the server while the opening page animates.
        /// </summary>
        private async Task OpenPack(InventoryPackBindingModel model)
        {
            try
            {
                if (model.IsInventoryPack)
                {
                    if (model.IsLocked)
                    {
                        if (model.Type != LV.PackType.Nakkipaketti)
                        {
                            await _navigationService?.Navigate(new PackInfo(), PageType.Popup);
                            // MessagingCenter only delivers to subscribers registered at send
                            // time, so the pack is sent after the PackInfo popup has been pushed.
                            MessagingCenter.Send(model, MessagingEvents.SetPackInfo);
                        }
                    }
                    else
                    {
                        // The opening page and its animation start before the server call, so
                        // every failure path below navigates back to leave that page.
                        await _navigationService.Navigate(new OpeningPack(), PageType.Page);
                        MessagingCenter.Send<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation, new PackAnimationModal
                        {
                            TypeId = (int)model.Type,
                            PackPage = PackPage.Default,
                        });

                        var openPackresult = await _inventoryService.OpenPackAsync(new LV.OpenPackDto
                        {
                            UserId = Settings.UserInfo.Id,
                            InventoryPackId = model.Id
                        });

                        if (openPackresult != null)
                        {
                            if (openPackresult.Status == LV.OpenPackResult.OpenPackStatus.Ok)
                            {
                                // Removing the pack from the cache fires the OnRemoved callback in
                                // SubscribePackCache, which drops it from the carousel and
                                // refreshes the header and ads.
                                await _inventoryPacksService.Remove(model.Id);
                                MessagingCenter.Send<object, PackResultModel>(model, MessagingEvents.SetOpeningPackItems, new PackResultModel
                                {
                                    OpenPackResult = openPackresult,
                                    PackTypeId = (int)model.Type
                                });
                            }
                            else
                            {
                                await _navigationService.BackNavigate();
                                _telemetryService.TrackException(
                                    new Exception($"openPackresult.Status is {openPackresult?.Status} for OpenPack()"), 
                                    new Dictionary<string, string> 
                                    { 
                                        { "packId", model.Id.ToString() },
                                        { "userId", Settings.UserInfo.Id.ToString() }
                                    });
                                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                            }
                        }
                        else
                        {
                            await _navigationService.BackNavigate();
                            _telemetryService.TrackException(
                                new Exception($"openPackresult is null for OpenPack()"),
                                new Dictionary<string, string>
                                {
                                    { "packId", model.Id.ToString() },
                                    { "userId", Settings.UserInfo.Id.ToString() }
                                });
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                        }

                        // Clears loading after both outcomes of the server call; it is not sent on
                        // the PackInfo paths or when an exception is thrown.
                        MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                    }
                }
                else // unowned pack 
                {
                    await _navigationService?.Navigate(new PackInfo(), PageType.Popup);
                    MessagingCenter.Send(model, MessagingEvents.SetPackInfo);
                }
            }
            catch (Exception ex)
            {
                // An exception on any path navigates back, including the PackInfo paths where the
                // popup may not have been pushed yet.
                await _navigationService.BackNavigate();
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
            }
        }

        /// <summary>
        /// Handles the response after a rewarded ad: the pack with that id is marked unlocked and
        /// ad-free locally so OpenPack takes its opening path. The id must be present in Packs.
        /// </summary>
        private async Task NavigateAdsPack(PackOpeningTimerSkipResponse o)
        {
            var opennedPack = Model.PackCarouseBindingModel.Packs.FirstOrDefault(p => p.Id == o.PackId);

            if (opennedPack.Type == LV.PackType.Nakkipaketti)
            {
                opennedPack.IsAds = false;
                opennedPack.IsLocked = false;
            }
            else
            {
                opennedPack.IsAds = false;
                opennedPack.IsLocked = false;
            }

            await OpenPack(opennedPack);
        }

        /// <summary>
        /// Registers all message handlers, cache callbacks and the minute timer once; IsSubscribed
        /// guards against running twice, since MessagingCenter and the caches would otherwise call
        /// each handler more than once.
        /// </summary>
        public override void Subscribe()
        {
            if (IsSubscribed)
                return;

            MessagingCenter.Subscribe<InventoryPackBindingModel>(this, MessagingEvents.NavigateOpenPack, async o =>
            {
                await CheckIsAdPackOpen(o);
            });

            MessagingCenter.Subscribe<PackOpeningTimerSkipResponse>(this, MessagingEvents.NavigateAdsPackOpen, async o =>
            {
                await NavigateAdsPack(o);
            });

            MessagingCenter.Subscribe<Inventory>(this, MessagingEvents.SetInventoryInit, async obj =>
            {
                await Init();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.InventoryUpgradeAll, async obj =>
            {
                await UpgradeAll();
            });

            MessagingCenter.Subscribe<object, InventoryTab>(this, MessagingEvents.SetInventoryTab, (s, o) =>
            {
                SetInventoryTab(o);
            });

            MessagingCenter.Subscribe<BoosterInfoViewModel>(this, MessagingEvents.UpdateBoosterCount, o =>
            {
                UpdateBoosterCount(o);
            });

            MessagingCenter.Subscribe<InventoryPersonTestBinding>(this, MessagingEvents.InventoryPersonTapped, InventoryPersonTapped);

            MessagingCenter.Subscribe<BoosterInfoViewModel>(this, MessagingEvents.CheckFanSupportBoosterCount, o =>
            {
                CheckFanSupportBoosterCount(o);
            });

            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetUpgradePerson, (s, o) =>
            {
                Model.PersonCarouseBindingModel.InventoryPersonSelected?.Hide();
            });

            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetDivisionChanged, async o => await RefreshPromotionData());

            // The message names are crossed: OnBoosterAdded calls RemoveBooster and
            // OnBoosterRemoved calls AddBooster, so each message moves the local copy count in the
            // opposite direction to its name.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.OnBoosterAdded, (sender, obj) => RemoveBooster(obj));

            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.OnBoosterRemoved, (sender, obj) => AddBooster(obj));

            MessagingCenter.Subscribe<object>(this, MessagingEvents.PersonsRefreshed, async obj => await OnPersonsRefreshed());

            MessagingCenter.Subscribe<object>(this, MessagingEvents.BoostersRefreshed, async obj => await OnBoostersRefreshed());

            MessagingCenter.Subscribe<object>(this, MessagingEvents.BuyMissingCoins, async s => await BuyCoins());

            MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateUpgradeAll, async s => await NavigateUpgradeAll());

            // UpdatePacks removes the pack from the cache; the list change itself comes back
            // through the OnRemoved callback.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.UpdatePacks, async (s, o) =>
            {
                await UpdatePacks(o);
            });

            MessagingCenter.Subscribe<object, List<long>>(this, MessagingEvents.UpdatePersons, async (s, o) =>
            {
                await UpdatePerons(o);
            });

            SubscribePackCache();
            SubscribePersonCache();
            SubscribeBoosterCache();

            // Returning true keeps the timer repeating every minute for the life of the app,
            // refreshing pack countdowns and unlocking expired packs.
            Device.StartTimer(TimeSpan.FromMinutes(1), () =>
            {
                SetPackUnlockTimer();
                return true;
            });

            IsSubscribed = true;
        }

        /// <summary>
        /// Keeps Packs in step with the pack cache. A refresh rebuilds the whole list; added and
        /// updated packs of type Nakkipaketti go to the front and all others to the end; every
        /// change ends with RefreshPackUI so header, timers and ad flags stay current.
        /// </summary>
        private void SubscribePackCache()
        {
            _inventoryPacksService.SubscribeOnRefreshed(async packs =>
            {
                try
                {
                    await SetInventoryPacks();
                    await RefreshPackUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryPacksService.SubscribeOnAdded(async a =>
            {
                try
                {
                    if (a.Pack.Type == LV.PackType.Nakkipaketti)
                    {
                        // Packs may still be null before the first load, in which case the added
                        // pack is dropped here and appears on the next full load.
                        Model.PackCarouseBindingModel.Packs?.Insert(0, new InventoryPackBindingModel(a));
                    }
                    else
                    {
                        Model.PackCarouseBindingModel.Packs?.Add(new InventoryPackBindingModel(a));
                    }

                    await RefreshPackUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryPacksService.SubscribeOnRemoved(async a =>
            {
                try
                {
                    var packModel = Model.PackCarouseBindingModel?.Packs?.Where(s => s.Id == a.Id).FirstOrDefault();

                    if (packModel != null)
                    {
                        Model.PackCarouseBindingModel?.Packs?.Remove(packModel);
                    }

                    // After a Nakkipaketti pack is removed, the cache is asked to check for new
                    // packs of that type, passing the type's numeric value as the id.
                    if (packModel.Pack.Type == LV.PackType.Nakkipaketti)
                    {
                        Model.PackCarouseBindingModel.Packs?.Remove(packModel);

                        if (packModel.Pack.Type == LV.PackType.Nakkipaketti)
                        {
                            await _inventoryPacksService.CheckNewPacksByPackType((long)LV.PackType.Nakkipaketti);
                        }
                    }

                    await RefreshPackUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            // An update is applied as remove and reinsert, so an updated pack moves to the front
            // or the end by its type rather than staying where it was.
            _inventoryPacksService.SubscribeOnUpdated(async a =>
            {
                try
                {
                    var packModel = Model.PackCarouseBindingModel?.Packs?.Where(s => s.Id == a.Id).FirstOrDefault();

                    if (packModel != null)
                    {
                        Model.PackCarouseBindingModel?.Packs?.Remove(packModel);
                    }

                    if (a.Pack.Type == LV.PackType.Nakkipaketti)
                    {
                        Model.PackCarouseBindingModel?.Packs?.Insert(0, new InventoryPackBindingModel(a));
                    }
                    else
                    {
                        Model.PackCarouseBindingModel?.Packs?.Add(new InventoryPackBindingModel(a));
                    }

                    await RefreshPackUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        /// <summary>
        /// Keeps both person lists in step with the person cache. New persons go to the front of
        /// the shown list and the end of the full list, removals clear both, and every change
        /// recomputes the header through UpdatePersonUI.
        /// </summary>
        private void SubscribePersonCache()
        {
            _inventoryPersonsService.SubscribeOnRefreshed(async person =>
            {
                try
                {
                    await GetAllInventoryPersons();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryPersonsService.SubscribeOnAdded(person =>
            {
                try
                {
                    Model.PersonCarouseBindingModel.UnFilteredPersons.Add(new InventoryPersonTestBinding(person));
                    Model.PersonCarouseBindingModel.PersonsTest.Insert(0, new InventoryPersonTestBinding(person));

                    UpdatePersonUI();
                    // Switching the sort to Latest after prepending keeps the new person at the
                    // top under the current sort.
                    Model.PersonCarouseBindingModel.SortBy = DeckSortBy.Latest;
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryPersonsService.SubscribeOnRemoved(person =>
            {
                try
                {
                    var unfilteredItem = Model.PersonCarouseBindingModel.UnFilteredPersons.Where(s => s.Id == person.Id).FirstOrDefault();
                    if (unfilteredItem != null)
                    {
                        Model.PersonCarouseBindingModel.UnFilteredPersons.Remove(unfilteredItem);
                    }

                    var item = Model.PersonCarouseBindingModel.PersonsTest.Where(s => s.Id == person.Id).FirstOrDefault();
                    if (item != null)
                    {
                        Model.PersonCarouseBindingModel.PersonsTest.Remove(item);
                    }

                    UpdatePersonUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            // In the full list an updated person is removed and appended, so it moves to the end;
            // in the shown list it replaces the old entry at the same index, or is prepended with
            // sort Latest when it was filtered out.
            _inventoryPersonsService.SubscribeOnUpdated(person =>
            {
                try
                {
                    var unfilteredItem = Model.PersonCarouseBindingModel.UnFilteredPersons.Where(s => s.Id == person.Id).FirstOrDefault();
                    if (unfilteredItem != null)
                    {
                        Model.PersonCarouseBindingModel.UnFilteredPersons.Remove(unfilteredItem);
                    }
                    Model.PersonCarouseBindingModel.UnFilteredPersons.Add(new InventoryPersonTestBinding(person));

                    var item = Model.PersonCarouseBindingModel.PersonsTest.Where(s => s.Id == person.Id).FirstOrDefault();
                    if (item != null)
                    {
                        var index = Model.PersonCarouseBindingModel.PersonsTest.IndexOf(item);
                        Model.PersonCarouseBindingModel.PersonsTest.Remove(item);
                        Model.PersonCarouseBindingModel.PersonsTest.Insert(index, new InventoryPersonTestBinding(person));
                    }
                    else
                    {
                        Model.PersonCarouseBindingModel.PersonsTest.Insert(0, new InventoryPersonTestBinding(person));
                        Model.PersonCarouseBindingModel.SortBy = DeckSortBy.Latest;
                    }

                    UpdatePersonUI();
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        /// <summary>
        /// Keeps booster counts in step with the booster cache. A refresh rebuilds the list only
        /// when a booster carousel model exists; adds match by booster type, while removals and
        /// updates match by booster id.
        /// </summary>
        private void SubscribeBoosterCache()
        {
            _inventoryBoostersService.SubscribeOnRefreshed(async s =>
            {
                try
                {
                    if (this.Model.BoosterCarouseBindingModel != null)
                    {
                        await SetInventoryBoosters();
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryBoostersService.SubscribeOnAdded(booster =>
            {
                try
                {
                    // Matching by Type means an added booster of a type already shown only
                    // overwrites that entry's Copies instead of adding a second entry.
                    var item = Model.BoosterCarouseBindingModel.Boosters.FirstOrDefault(s => s.Type == booster.Booster.Type);
                    if (item != null)
                    {
                        item.Copies = booster.Copies;
                    }
                    else
                    {
                        Model.BoosterCarouseBindingModel.Boosters.Add(new InventoryBoosterBindingModel(booster));
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryBoostersService.SubscribeOnRemoved(booster =>
            {
                try
                {
                    var item = Model.BoosterCarouseBindingModel.Boosters.FirstOrDefault(s => s.Id == booster.Booster.Id);
                    if (item != null)
                    {
                        Model.BoosterCarouseBindingModel.Boosters.Remove(item);
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });

            _inventoryBoostersService.SubscribeOnUpdated(booster =>
            {
                try
                {
                    var item = Model.BoosterCarouseBindingModel.Boosters.FirstOrDefault(s => s.Id == booster.Booster.Id);
                    if (item != null)
                    {
                        item.Copies = booster.Copies;
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }
            });
        }

        private async Task UpdatePacks(long id)
        {
            await _inventoryPacksService.Remove(id);
        }

        /// <summary>
        /// Updates each person in the cache one after another, awaiting each call; each update
        /// reaches the lists through the OnUpdated callback.
        /// </summary>
        private async Task UpdatePerons(List<long> personIds)
        {
            foreach (var id in personIds)
            {
                await _inventoryPersonsService.Update(id);
            }
        }

        public override void Unsubscribe()
        { }

        /// <summary>
        /// Creates an empty binding model and wires the commands; no data is loaded here, that
        /// waits for Init and Subscribe.
        /// </summary>
        public InventoryViewModel(IInventoryPersonsCachingService inventoryPersonsService, IInventoryBoostersCachingService inventoryBoostersService, IInventoryPacksCachingService inventoryPacksService, IInventoryService inventoryService, IShopService shopService, ISyncService syncService, AdsViewModel adsViewModel, BMTNavigationService navigationService, MenuViewModel menuViewModel, ITelemetryService telemetryService)
        {
            Model = new InventoryBindingModel();
            _syncService = syncService;
            _shopService = shopService;
            _adsViewModel = adsViewModel;
            _menuViewModel = menuViewModel;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _inventoryService = inventoryService;
            _inventoryPersonsService = inventoryPersonsService;
            _inventoryBoostersService = inventoryBoostersService;
            _inventoryPacksService = inventoryPacksService;
            ClearSelectedCommand = new DelegateCommand(ClearSelected);
            PacksTabTappedCommand = new DelegateCommand(PackTabTapped);
            PersonsTabTappedCommand = new DelegateCommand(PersonsTabTapped);
            BoostersTabTappedCommand = new DelegateCommand(BoostersTabTapped);
            // The async commands are fire-and-forget from the command's view; BuyCoins and
            // UpgradeAll catch and report their own exceptions.
            BuyCoinCommand = new DelegateCommand(async () => await BuyCoins());
            UpgradeAllCommand = new DelegateCommand(async () => await UpgradeAll());
            CarouselPositionChangedCommand = new DelegateCommand<object>(CarouselPositionChanged);
        }
    }
}
