/*
 * The deck screen's view model keeps its person and booster carousels in step with the inventory
 * lists and with the fetched contest request map. Tap and carousel handlers open or close the
 * selection popups, using Model.IsBoosterAdding and CanExecute as guards while they work. The
 * check methods copy deck state onto inventory cards (Added, Captain) and work out booster flags
 * from the persons placed in the deck. Setting Inactive in a non-training contest starts a
 * one-minute timer that calls Save(false) only if nothing else happened in the meantime.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    partial class DeckViewModel : ViewModelBase
    {
        #region Services

        /// <summary>
        /// Of these collaborators, only _telemetryService is used below, to record each exception
        /// that the try/catch blocks catch and swallow.
        /// </summary>
        private readonly IShopService _shopService;
        private readonly MainViewModel _mainViewModel;
        private readonly IPackService _packService;
        private readonly IContestService _contestService;
        private readonly IMatchesService _matchesService;
        private readonly IInventoryService _inventoryService;
        private readonly ConnectionService _connectionService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;
        private readonly INotificationService _notificationService;
        private readonly IJoinAnimationService _iJoinAnimationService;
        private readonly IInventoryPacksCachingService _inventoryPacksCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;
        private readonly IScheduledCombinationsCachingService _scheduledCombinationsCachingService;
        private readonly ICompetitionsCachingService _competitionsCachingService;
        private readonly IContestRequestMapCachingService _crMapCachingService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersService;

        #endregion

        #region Fields

        /// <summary>
        /// Backing flag for Inactive; the delayed save task reads it again after its wait.
        /// </summary>
        private bool _inactive = false;
        /// <summary>
        /// Generation counter: each time Inactive is set to true outside training it goes up by
        /// one, so a pending delayed save can tell whether a newer inactivity period has started
        /// since it was queued.
        /// </summary>
        private int _actions;
        private bool isSaving;

        #endregion

        #region Properties

        public bool Inactive
        {
            get => _inactive;
            set
            {
                _inactive = value;

                // Setting false only stores the flag and cancels nothing; any pending task then
                // skips its save because it checks _inactive again.
                if (_inactive)
                {                   
                    if (Model.ContestBindingModel.SimpleContestType != BindingModels.ContestBindingModel.SimplifiedContestType.Training)
                    {
                        _actions++;

                        // Example: set true at 0s (counter 1) and again at 30s (counter 2). The
                        // first task wakes at 60s, sees 2 ≠ 1 and skips. The second wakes at 90s
                        // and saves only if Inactive is still true.
                        Task.Run(async () =>
                        {
                            // The snapshot is taken when the task body starts running, not when
                            // the counter is incremented.
                            int actionsNumber = _actions;
                            await Task.Delay(60000); 
                            if (_inactive && actionsNumber == _actions) 
                                await Save(false);
                        });
                    }
                    else
                        Model.StartTrainingVisible = true;
                }
            }
        }

        public DeckBindingModel Model { get; }

        public DelegateCommand BuyCoinCommand { get; }

        public DelegateCommand UpgradeAllCommand { get; }

        public DelegateCommand MatchesPopupCommand { get; }

        public DelegateCommand CloseTappedCommand { get; }

        public DelegateCommand HideGuidePopupCommand { get; }

        public DelegateCommand ShowPeopleTappedCommand { get; }

        public DelegateCommand RunVirtualContestCommand { get; }

        public DelegateCommand ShowBoostersTappedCommand { get; }

        public DelegateCommand<object> CarouselPositionChangedCommand { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Booster popups are hidden only outside training; the person popups are always hidden.
        /// </summary>
        private void HideAll()
        {
            if (Model.ContestBindingModel.SimpleContestType != BindingModels.ContestBindingModel.SimplifiedContestType.Training)
            {
                HideBoosterSelected();
            }
            HideInventoryPersonSelected();
        }

        private void CheckBoosterFlashed()
        {
            // With exactly one Person card the booster hint flashes, and with none it is cleared;
            // with two or more the flag keeps whatever value it already had.
            if (Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person).Count() == 1)
                Model.IsBoosterFlashed = true;
            else if (Model.PersonCarouselModel.DeckPersons.Where(p => p.CardType == CardType.Person).Count() == 0)
                Model.IsBoosterFlashed = false;
        }

        /// <summary>
        /// Check if StartTraining Button is visible or not
        /// </summary>
        private void CheckStartTraining()
        {
            //At least one added person in DeckPersons
            if (Model.ContestBindingModel.SimpleContestType == BindingModels.ContestBindingModel.SimplifiedContestType.Training)
                Model.StartTrainingVisible = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(p => p.Added) != null;
        }

        /// <summary>
        /// Sets if Contest Pack is Buyable or not
        /// </summary>
        private void SetContestPackStatus()
        {
            // This only ever turns the buy-pack option on, when fewer than three non-coach persons
            // are in the inventory; it never turns it off.
            if (Model.PersonCarouselModel.InventoryPersons.Where(c => !c.Coach).Count() < 3)
                Model.PersonCarouselModel.IsBuyPackVisible = true;
        }

        private void CarouselPositionChanged(object obj)
        {
            // A null position leaves both button highlights as they were.
            if (obj == null) return;

            Model.ButtonBoosterIsActive = false;
            Model.ButtonPeopleIsActive = false;

            // Exact type comparison, so a subclass of either carousel model, or any other type,
            // leaves both buttons inactive.
            if (obj.GetType() == typeof(DeckBoosterCarouselBindingModel))
                Model.ButtonBoosterIsActive = true;
            else if (obj.GetType() == typeof(DeckPersonCarouselBindingModel))
                Model.ButtonPeopleIsActive = true;
        }

        private void ShowBoosters()
        {
            // Boosters can be browsed only in a non-training contest whose combination is not
            // SettingUp; training contests and SettingUp both fall through to the error modal
            // below.
            if (Model.ContestBindingModel.SimpleContestType != BindingModels.ContestBindingModel.SimplifiedContestType.Training
                && Model.ContestBindingModel.CombinationStatus != CombinationStatus.SettingUp)
            {
                // Position 1 is the booster page (ShowPersons uses 0), so the jump happens only
                // when the carousel has a second page.
                if (Model.CarouselBindingModel.Count > 1)
                {
                    Model.CarouseViewPosition = 1;
                    Model.IsBoosterFlashed = false; //Hide the notification point
                }
            }
            else
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, 
                    new MessageModel(Translations.Get("Oops"), Translations.Get("You cannot edit your boosters during a contest"), false, true, null));
            }
        }

        private void HideBoosterSelected()
        {
            // The null-conditional calls make this do nothing when the booster carousel or its
            // popups have not been set.
            Model.BoosterCarouselModel?.DeckBoosterSelected?.Hide();
            Model.BoosterCarouselModel?.DeckInventoryBoosterSelected?.Hide();
        }

        private void CheckBoostersIsAdded()
        {
            ObservableCollection<DeckInventoryBoosterBindingModel> boosterInventoryList = Model.BoosterCarouselModel.InventoryBoosters;
            // Matching is by booster Type, not Id, so only the first inventory entry of each type
            // is flagged; Added is never cleared here.
            Model.BoosterCarouselModel.DeckBoosters.Where((booster) => booster.CardType == CardType.ContestBooster).ForEach((booster) =>
            {
                DeckInventoryBoosterBindingModel b = boosterInventoryList.FirstOrDefault((inventoryBooster) => inventoryBooster.Type == booster.Type);
                if (b != null)
                    b.Added = true;
            });

        }

        private void ActivateAutomaticBoosters()
        {
            try
            {
                // The list still contains coaches; each rule below filters them out itself.
                List<DeckPersonBindingModel> persons = Model.PersonCarouselModel.DeckPersons.Where(dp => dp.CardType == CardType.Person).ToList();

                // Booster types other than the three handled cases keep their current Active
                // value. After the switch, the same value is written onto the matching
                // ContestBoosters entry of the shared static contest model, so the request map and
                // the deck agree.
                foreach (var deckBooster in Model.BoosterCarouselModel.DeckBoosters.Where(db => db.Automatic).ToList())
                {
                    switch (deckBooster.Type)
                    {
                        //Active booster is active only if all selected persons (not coaches) are of rarity Legendary
                        case BoosterType.ScoreTeamPlayerLegendary:
                            // With no persons, or only coaches, the legendary booster is off;
                            // otherwise every non-coach must have the rarity "Legendary", compared
                            // as a string and ignoring case.
                            if ((persons.Count == 0) || persons.All(dp => dp.Coach))
                                deckBooster.Active = false;
                            else
                                deckBooster.Active = persons.Where(dp => !dp.Coach).All(dp => String.Equals(dp.Rarity, PersonRarity.Legendary.ToString(), StringComparison.OrdinalIgnoreCase));
                            break;
                        case BoosterType.Synergy:
                            if ((persons.Count == 0) || persons.All(dp => dp.Coach))
                                deckBooster.Active = false;
                            else
                            {
                                // Synergy needs every non-coach from a different team. Example:
                                // teams "A", "B", "a" give 2 distinct names (case ignored) against
                                // 3 players, so the booster is inactive.
                                int count = persons.Where(dp => !dp.Coach).Select(dp => dp.Team).Distinct(StringComparer.CurrentCultureIgnoreCase).Count();
                                deckBooster.Active = persons.Count(dp => !dp.Coach) == count;

                            }
                            break;
                        //TakeIt booster is never activated automatically
                        case BoosterType.TakeIt:
                            deckBooster.Active = false;
                            break;
                    }

                    //Sync the fetched model with binding model
                    Talvoto.BeatMyTeam.XF.Models.ContestModel.ContestBindingModel.ContestRequestMap.ContestBoosters.Where(cb => (int)cb.BoosterId == (int)deckBooster.Type).FirstOrDefault().Active =
                        deckBooster.Active;
                }
            }
            catch (Exception ex)
            {
                // The loop stops at the first exception, so boosters handled before it keep their
                // new state.
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Applies a completed purchase: the bought quantity is added to the inventory booster with
        /// the same Id and to the BoostersCount total.
        /// </summary>
        private void UpdateBoosterCount(BoosterInfoViewModel o)
        {
            //Update Copies of the added Boosters
            var b = Model.BoosterCarouselModel.InventoryBoosters.FirstOrDefault((b) => b.Id == o.Model.Id);
            b.Copies += o.Model.Quantity;
            Model.BoostersCount += o.Model.Quantity;

            //Update Copies of the Neutralizer if needed
            switch (b.Type)
            {
                // Fist is paid for in Veil copies and Fire in Fist copies. Example: buying 1 Fist
                // priced 3 gives Fist +1, Veil −3 and BoostersCount −2 overall. The price is cast
                // to int, so any fraction is dropped.
                case BoosterType.Fist:
                    var neutralizer = Model.BoosterCarouselModel.InventoryBoosters.FirstOrDefault(b => b.Type == BoosterType.Veil);
                    neutralizer.Copies -= (int)o.Model.PurchasePriceAmount.Value;
                    Model.BoostersCount -= (int)o.Model.PurchasePriceAmount.Value;
                    break;
                case BoosterType.Fire:
                    var neutralizer2 = Model.BoosterCarouselModel.InventoryBoosters.FirstOrDefault(b => b.Type == BoosterType.Fist);
                    neutralizer2.Copies -= (int)o.Model.PurchasePriceAmount.Value;
                    Model.BoostersCount -= (int)o.Model.PurchasePriceAmount.Value;
                    break;
            }
        }

        private void BoosterTapped(object obj, bool isDouble = false)
        {
            // Re-entry guard: a tap that arrives while another is being handled is ignored. The
            // flag is reset on every path, including null input and caught exceptions.
            if (Model.IsBoosterAdding)
                return;

            Model.IsBoosterAdding = true;

            if (obj != null)
            {
                try
                {
                    // Exact type check; every other object goes to the inventory branch, where the
                    // cast throws for anything that is not a DeckInventoryBoosterBindingModel, and
                    // that exception is caught and logged.
                    if (obj.GetType() == typeof(DeckBoosterBindingModel))
                    {
                        // Only one booster popup is open at a time: opening the deck popup first
                        // closes the inventory popup, and the other branch does the reverse.
                        if (Model.BoosterCarouselModel.DeckInventoryBoosterSelected.IsVisible)
                        {
                            Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Hide();
                        }

                        // Tapping the card that is already shown closes its popup, like a toggle,
                        // and returns before Set is called.
                        if (Model.BoosterCarouselModel.DeckBoosterSelected.BindingContext == (DeckBoosterBindingModel)obj && Model.BoosterCarouselModel.DeckBoosterSelected.IsVisible)
                        {
                            Model.BoosterCarouselModel.DeckBoosterSelected.Hide();
                            CanExecute = true;
                            Model.IsBoosterAdding = false;
                            return;
                        }
                        // The index is the card's position in DeckBoosters, or −1 if it is not in
                        // that list.
                        Model.BoosterCarouselModel.DeckBoosterSelected.Set((DeckBoosterBindingModel)obj, Model.BoosterCarouselModel.DeckBoosters.IndexOf((DeckBoosterBindingModel)obj), isDouble);
                    }
                    else
                    {
                        if (Model.BoosterCarouselModel.DeckBoosterSelected.IsVisible)
                        {
                            Model.BoosterCarouselModel.DeckBoosterSelected.Hide();
                        }
                        if (Model.BoosterCarouselModel.DeckInventoryBoosterSelected.IsVisible &&
                            Model.BoosterCarouselModel.DeckInventoryBoosterSelected.BindingContext == (DeckInventoryBoosterBindingModel)obj)
                        {
                            Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Hide();
                            CanExecute = true;
                            Model.IsBoosterAdding = false;
                            return;
                        }
                        // The index is taken from InventoryBoosters, the list this card belongs
                        // to.
                        Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Set((DeckInventoryBoosterBindingModel)obj, Model.BoosterCarouselModel.InventoryBoosters.IndexOf((DeckInventoryBoosterBindingModel)obj), isDouble);
                    }
                }
                catch (Exception ex)
                {
                    _telemetryService.TrackException(ex);
                }

            }
            Model.IsBoosterAdding = false;
        }

        private void ShowPersons()
        {
            // Position 0 is the persons page.
            Model.CarouseViewPosition = 0;
        }

        private void CheckCaptain()
        {
            try
            {
                // Only the first captain found in the deck is mirrored; captain flags already set
                // on inventory entries are not cleared.
                DeckPersonBindingModel deckCaptain = Model.PersonCarouselModel.DeckPersons.FirstOrDefault((person) => person.Captain);
                if (deckCaptain != null)
                {
                    var captainFromList = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault((person) => person?.Id == deckCaptain?.Id);

                    if (captainFromList != null)
                        captainFromList.Captain = true;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

        }

        private void CheckPersonsIsAdded()
        {
            try
            {
                ObservableCollection<DeckInventoryPersonBindingModel> personInventoryList = Model.PersonCarouselModel.InventoryPersons;
                // Only Person cards are matched, by Id, to inventory entries; Added is set to true
                // and never reset here.
                Model.PersonCarouselModel.DeckPersons.Where((person) => person.CardType == CardType.Person).ForEach((person) =>
                {
                    DeckInventoryPersonBindingModel p = personInventoryList.FirstOrDefault((inventoryPerson) => inventoryPerson.Id == person.Id);
                    if (p != null)
                        p.Added = true;
                });
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private void HideInventoryPersonSelected()
        {
            // CanExecute is held false while both person popups close and always ends true,
            // whatever it was before the call.
            CanExecute = false;
            Model.PersonCarouselModel.DeckPersonSelected.Hide();
            Model.PersonCarouselModel.DeckInventoryPersonSelected.Hide();
            CanExecute = true;
        }

        #endregion
    }
}
