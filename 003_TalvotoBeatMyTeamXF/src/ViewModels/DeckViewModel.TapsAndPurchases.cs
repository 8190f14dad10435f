/*
 * Handles the deck screen's taps on person cards and its purchase and exit flows. Tap handlers
 * keep the captain flag and the selection panels consistent across the deck and inventory person
 * lists. The purchase methods call the inventory or shop service and then resync the cached
 * inventory boosters. Close runs a background save and waits for it before choosing which popup to
 * show. Most actions use CanExecute or IsPersonAdding as a busy flag, so a second tap is ignored
 * while one is still running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Navigation;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        #region --- Methods ---

        void PersonCaptainTapped(object model)
        {
            // CanExecute is set false here without being checked first, so this handler runs even
            // while another action holds the flag.
            CanExecute = false;
            try
            {
                // At most one person is meant to be captain. The current captain is cleared in
                // both the deck and inventory lists before the new one is marked.
                var oldSelectedPerson = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(p => p.Captain);
                var oldSelectedPersonInv = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(p => p.Captain);

                if (oldSelectedPerson != null) { oldSelectedPerson.Captain = false; }
                if (oldSelectedPersonInv != null) { oldSelectedPersonInv.Captain = false; }

                // Only the cast differs between the two branches. Both mark the person with the
                // tapped Id as captain in both lists, so the deck and inventory views agree.
                if(model.GetType() == typeof(DeckInventoryPersonBindingModel))
                {
                    var selectedModel = (DeckInventoryPersonBindingModel)model;

                    Model.PersonCarouselModel.DeckPersons.FirstOrDefault(person => person.Id == selectedModel.Id).Captain = true;
                    Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(person => person.Id == selectedModel.Id).Captain = true;
                }
                else
                {
                    var selectedModel = (DeckPersonBindingModel)model;

                    Model.PersonCarouselModel.DeckPersons.FirstOrDefault(person => person.Id == selectedModel.Id).Captain = true;
                    Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(person => person.Id == selectedModel.Id).Captain = true;
                }



                // Marking the deck as changed is what later makes Close offer the join popup
                // instead of the no-team popup.
                Model.IsDeckChanged = true;
                HideAll();
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }
            CanExecute = true;
        }

        /// <summary>
        /// Adds one copy to the cached inventory entry for the booster locally, with no service
        /// call. If the booster is not cached, nothing happens.
        /// </summary>
        void IncrementCachedBooster(long boosterId)
        {
            var boosterToIncrement = _inventoryBoostersCachingService.Get().Where(b => b.Booster.Id == boosterId).FirstOrDefault();
            if (boosterToIncrement != null)
            {
                boosterToIncrement.Copies += 1;
            }
        }

        /// <summary>
        /// Applies fresh data for one person to every carousel list that holds it. Missing entries
        /// are skipped.
        /// </summary>
        void UpdatePersonModel(InventoryPersonTestBinding model)
        {
            try
            {
                var invModel = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(p => p?.Id == model.Id);
                if (invModel != null)
                {
                    // The inventory entry is replaced with a new binding model at the same index,
                    // so the card keeps its place in the carousel. Added, Coach and Captain are
                    // copied from the old entry because the incoming model does not carry this
                    // screen's state.
                    var selectedIndex = Model.PersonCarouselModel.InventoryPersons.IndexOf(invModel);

                    Model.PersonCarouselModel.InventoryPersons.Remove(invModel);

                    var oldModel = new DeckInventoryPersonBindingModel(model);

                    oldModel.Added = invModel.Added;
                    oldModel.Coach = invModel.Coach;
                    oldModel.Captain = invModel.Captain;

                    Model.PersonCarouselModel.InventoryPersons.Insert(selectedIndex, oldModel);
                }

                // The deck entry is updated field by field in place instead of being replaced, so
                // the deck keeps the same object.
                var pModel = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(person => person?.Id == model.Id);
                if (pModel != null)
                {
                    pModel.Copies = model.Copies;
                    pModel.LevelType = model.LevelType;
                    pModel.GoalPoints = model.GoalPoints;
                    pModel.Upgradeable = model.Upgradeable;
                    pModel.RequiredCopies = model.RequiredCopies;
                }

                // AllList gets the same replace-at-index treatment as the inventory list. Its
                // Added, Coach and Captain values also come from its own old entry.
                var allModel = Model.PersonCarouselModel.AllList.FirstOrDefault(person => person.Id == model.Id);
                if (allModel != null)
                {
                    var selectedIndex = Model.PersonCarouselModel.AllList.IndexOf(allModel);

                    Model.PersonCarouselModel.AllList.Remove(allModel);

                    var oldModel = new DeckInventoryPersonBindingModel(model);

                    oldModel.Added = allModel.Added;
                    oldModel.Coach = allModel.Coach;
                    oldModel.Captain = allModel.Captain;

                    Model.PersonCarouselModel.AllList.Insert(selectedIndex, oldModel);
                }

                // Recomputed after each update, so the upgrade-all control appears only while at
                // least one inventory person can still be upgraded.
                Model.PersonCarouselModel.UpgradeAllVisible = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable).Count() > 0;
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }
        }

        /// <summary>
        /// Toggles a selection panel for a tapped deck or inventory card. isDoubleTapped is passed
        /// straight to the panel's Set.
        /// </summary>
        void PersonTapped(object obj, bool isDoubleTapped = false)
        {
            // IsPersonAdding works as a reentrancy guard. It is cleared on every exit path,
            // including the early returns and after a caught exception.
            if (Model.IsPersonAdding) { return; }
            Model.IsPersonAdding = true;

            try
            {
                // This is an exact type match, so any object that is not exactly a
                // DeckPersonBindingModel goes to the inventory branch and is cast there.
                if (obj.GetType() == typeof(DeckPersonBindingModel))
                {
                    if (Model.PersonCarouselModel.DeckInventoryPersonSelected.IsVisible)
                    {
                        Model.PersonCarouselModel.DeckInventoryPersonSelected.Hide();
                    }

                    // Tapping the card whose panel is already showing and enabled closes that
                    // panel instead of reopening it.
                    if (Model.PersonCarouselModel.DeckPersonSelected.BindingContext == (DeckPersonBindingModel)obj && Model.PersonCarouselModel.DeckPersonSelected.IsEnabled)
                    {
                        Model.PersonCarouselModel.DeckPersonSelected.Hide();
                        Model.IsPersonAdding = false;
                        return;
                    }


                    // The panel gets the card's index in the deck list. Before that, the inventory
                    // panel was hidden so that only one selection panel is visible.
                    Model.PersonCarouselModel.DeckPersonSelected.Set((DeckPersonBindingModel)obj, Model.PersonCarouselModel.DeckPersons.IndexOf((DeckPersonBindingModel)obj), isDoubleTapped);
                }
                else
                {
                    if (Model.PersonCarouselModel.DeckInventoryPersonSelected.BindingContext == (DeckInventoryPersonBindingModel)obj && Model.PersonCarouselModel.DeckInventoryPersonSelected.IsEnabled)
                    {
                        Model.PersonCarouselModel.DeckInventoryPersonSelected.Hide();
                        Model.IsPersonAdding = false;
                        return;
                    }

                    // This mirrors the deck branch: the deck panel is hidden before the inventory
                    // panel opens.
                    if (Model.PersonCarouselModel.DeckPersonSelected.BindingContext != null && Model.PersonCarouselModel.DeckPersonSelected.IsVisible)
                    {
                        Model.PersonCarouselModel.DeckPersonSelected.Hide();
                    }

                    Model.PersonCarouselModel.DeckInventoryPersonSelected.Set((DeckInventoryPersonBindingModel)obj, Model.PersonCarouselModel.InventoryPersons.IndexOf((DeckInventoryPersonBindingModel)obj), isDoubleTapped);
                }
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }

            Model.IsPersonAdding = false;

        }

        /// <summary>
        /// Buys one booster. Diamond-priced boosters are paid from the user's diamonds. The only
        /// other prices handled are for medium and large fan support, which cost copies of the next
        /// smaller fan support booster.
        /// </summary>
        async Task BuyBooster(DeckBoosterBindingModel booster)
        {
            if (!CanExecute) { return; }

            CanExecute = false;

            if (booster.PurchasePriceCurrency == BoosterPurchaseCurrency.Diamonds)
            {
                // Both sides are converted to double so the balance and the price can be compared
                // whatever their numeric types. For example, 40 diamonds against a price of 50
                // shows the not-enough-diamonds message and makes no service call.
                if (Convert.ToDouble(Settings.UserInfo.Diamonds) >= Convert.ToDouble(booster.PurchasePriceAmount))
                {
                    try
                    {
                        var result = await _inventoryService.BuyBoosterAsync(new BuyBoosterDto() { UserId = Settings.UserInfo.Id, BoosterId = booster.Id, Quantity = 1 });
                        if (result != null && result.Status == BuyBoosterStatus.Ok)
                        {
                            // After a successful purchase, an already cached booster is refreshed
                            // on its own by Id. A booster not yet in the cache needs a full
                            // Refresh so that its entry appears.
                            var boosterToIncrement = _inventoryBoostersCachingService.Get().Where(ib => ib.Booster.Id == booster.Id).FirstOrDefault();

                            if (boosterToIncrement == null)
                            {
                                await _inventoryBoostersCachingService.Refresh();
                            }
                            else
                            {
                                await _inventoryBoostersCachingService.Update(boosterToIncrement.Id);
                            }
                        }
                        else
                        {
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                        }
                    }
                    catch (Exception exception)
                    {
                        _telemetryService.TrackException(exception);
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                    }
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("You don't have enough diamonds to get this booster"), true, true));
                }
            }
            else
            {
                // The price here is counted in booster copies. The copies held of the lower tier
                // are read from the cache, and 0 is used when that booster is not cached. Any
                // other booster type reaches no case, so only CanExecute is restored.
                switch (booster.Type)
                {
                    case BoosterType.FanSupportMedium:
                        var smallFanSupportsBooster = _inventoryBoostersCachingService.Get().Where(ib => ib.Booster.Type == BoosterType.FanSupportSmall).FirstOrDefault();
                        await BuyFanSupportBooster(booster, smallFanSupportsBooster?.Copies ?? 0);
                        break;
                    case BoosterType.FanSupportLarge:
                        var mediumFanSupportsBooster = _inventoryBoostersCachingService.Get().Where(ib => ib.Booster.Type == BoosterType.FanSupportMedium).FirstOrDefault();
                        await BuyFanSupportBooster(booster, mediumFanSupportsBooster?.Copies ?? 0);
                        break;
                }
            }

            CanExecute = true;
        }

        /// <summary>
        /// boosterCopies is the user's count of the lower-tier booster. For example, a medium
        /// priced at 5 with 3 small copies held goes to the else branch, which shows "You need 5
        /// small ... to get 1 medium" without calling the service.
        /// </summary>
        async Task BuyFanSupportBooster(DeckBoosterBindingModel booster , int boosterCopies)
        {
            if (boosterCopies >= booster.PurchasePriceAmount)
            {
                try
                {
                    var result = await _inventoryService.BuyBoosterAsync(new BuyBoosterDto() { UserId = Settings.UserInfo.Id, BoosterId = booster.Id, Quantity = 1 });
                    if (result != null && result.Status == BuyBoosterStatus.Ok)
                    {
                        // A success refreshes the whole cache instead of one entry, because
                        // payment is taken in copies of a different booster than the one bought.
                        await _inventoryBoostersCachingService.Refresh();
                        return;
                    }
                    else
                    {
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                    }
                }
                catch (Exception exception)
                {
                    _telemetryService.TrackException(exception);
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                }
            }
            else
            {
                switch (booster.Type)
                {
                    case BoosterType.FanSupportMedium:
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), string.Format(Translations.Get("You need {0} small Fans Support boosters to get {1} medium"), booster.PurchasePriceAmount, 1), false, true));
                        break;
                    case BoosterType.FanSupportLarge:
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), string.Format(Translations.Get("You need {0} medium Fans Support boosters to get {1} large"), booster.PurchasePriceAmount, 1), false, true));
                        break;
                }
            }
        }

        /// <summary>
        /// Starts saving the deck at once in the background, then decides where the user goes. An
        /// empty team gets a prompt, a training contest goes straight back, and other contests get
        /// the join popup.
        /// </summary>
        public async Task Close()
        {
            if (!CanExecute) { return; }
            CanExecute = false;

            // The save starts before any checks, so it runs while the team check and popup
            // navigation proceed.
            var saveTask = Task.Run(async () => { await Save(false); });


            try
            {
                // Only cards of CardType.Person count. A deck holding no persons shows the no-team
                // popup without waiting for the save.
                if (Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person).Count() == 0)
                {
                    await _navigationService.Navigate(new Views.Components.Deck.NoAddedTeam(true), PageType.Popup);
                }
                else
                {
                    // Inactive is cleared before waiting so the page is no longer treated as
                    // inactive while it closes.
                    Inactive = false;

                    // Polls every 150 ms until the background save task completes and isSaving is
                    // clear. There is no timeout, so a save that never finishes keeps Close waiting here.
                    while (isSaving || !saveTask.IsCompleted)
                    {
                        await Task.Delay(150);
                    }
                    if (Model.IsDeckChanged)
                    {
                        // Training contests skip the join popup and simply go back once the save
                        // has finished.
                        if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                        {
                            await _navigationService.BackNavigate();
                        }
                        else
                        {
                            bool isBoosterAdded = Model.BoosterCarouselModel.InventoryBoosters.Any(b => b.Added);
                            // With no combination, the join popup always receives true. Otherwise
                            // it receives whether any inventory booster was added to the deck.
                            if (Model.ContestBindingModel.CombinationStatus == CombinationStatus.NoCombination)
                            {
                                await _navigationService.Navigate(new Views.Components.Deck.JoinNextContest(true), PageType.Popup);
                            }
                            else
                            {
                                await _navigationService.Navigate(new Views.Components.Deck.JoinNextContest(isBoosterAdded), PageType.Popup);
                            }
                        }
                    }
                    else
                    {
                        await _navigationService.Navigate(new Views.Components.Deck.NoAddedTeam(false), PageType.Popup);
                    }
                }
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
                // On any failure the page goes back, so the user is not left stuck on the deck
                // screen.
                await _navigationService.BackNavigate();
            }
            CanExecute = true;
        }

        /// <summary>
        /// The animate message is sent only after the shop popup navigation completes, so the popup
        /// exists when the message arrives.
        /// </summary>
        async Task ShowShop()
        {
            await _navigationService.Navigate(new Views.Popups.ShopPopup(), PageType.Popup);
            MessagingCenter.Send<object>(this, MessagingEvents.SetAnimateShop);
        }

        /// <summary>
        /// Unlike Close, this goes back without saving and without checking CanExecute. It still
        /// clears Inactive first.
        /// </summary>
        async Task ClosePage()
        {
            CanExecute = false;
            Inactive = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        /// <summary>
        /// Buys exactly the number of coins recorded in Model.MissingCoins and then retries the
        /// upgrade-all that ran short. The loading overlay is shown for the whole call and turned
        /// off at the end, even after an error, because the catch does not rethrow.
        /// </summary>
        async Task BuyCoins()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
            try
            {
                var result = await _shopService.BuyCoinsAsync(new BuyCoinsDto { CoinAmount = Model.MissingCoins, UserId = Settings.UserInfo.Id });
                if (result.Status == BuyCoinsStatus.Ok)
                {
                    // The short delay comes before the MissingCoins popup is closed and UpgradeAll
                    // runs again, which now has the coins it lacked.
                    await Task.Delay(750);
                    await _navigationService.BackNavigate("MissingCoins");
                    await UpgradeAll();
                }
                else
                {
                    // A status other than Ok shows the not-enough-diamonds message, with that
                    // message's third argument set to true as in the diamond check in BuyBooster.
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No_Enough_Dimond"), true, true));
                }
            }
            catch (Exception exception)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                _telemetryService.TrackException(exception);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        #endregion --- Methods ---
    }
}
