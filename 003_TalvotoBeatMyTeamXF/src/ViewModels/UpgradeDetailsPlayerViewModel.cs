/*
 * Shows the upgrade screen for one inventory card and performs the upgrade. A SetUpgradePerson
 * message carrying a person id makes Set find the card in the inventory cache and copy it into
 * Model through SetModel. Tapping upgrade either runs SetAnimation at once or, when coins fall
 * short, opens a missing-coins popup whose buy command calls BuyCoins. BuyCoins buys the shortfall
 * and then runs SetAnimation. SetAnimation calls the upgrade service, then refreshes the cached
 * card and reloads Model, or closes the screen with an error message. The close and upgrade
 * commands observe the CanExecute flag, which Close sets false while navigating back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class UpgradeDetailsPlayerViewModel : ViewModelBase
    {
        #region Forwards

        private readonly Talvoto.BeatMyTeam.Services.Interfaces.IShopService _shopService;

        /// <summary>
        /// Used only to refresh the menu indicators after an upgrade leaves the card
        /// non-upgradeable or at max level.
        /// </summary>
        private readonly MenuViewModel _menuViewModel;
        private readonly Talvoto.BeatMyTeam.Services.Interfaces.IInventoryService _inventoryService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        /// <summary>
        /// Source of the cached inventory cards: Set reads it, and a successful upgrade refreshes
        /// and updates it.
        /// </summary>
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;

        #endregion

        #region Properties

        /// <summary>
        /// Created once in the constructor; every method writes into this same instance, so the
        /// view stays bound to one object.
        /// </summary>
        public UpgradeDetailsPlayerBindingModel Model { get; }

        #endregion

        #region Commands

        public DelegateCommand BuyCoinsCommand { get; }
        public DelegateCommand AddTappedCommand { get; }
        public DelegateCommand CloseTappedCommand { get; private set; }
        public DelegateCommand UpgradeTappedCommand { get; private set; }

        #endregion

        #region Ctor

        public UpgradeDetailsPlayerViewModel(BMTNavigationService navigationService, Talvoto.BeatMyTeam.Services.Interfaces.IInventoryService inventoryService, Talvoto.BeatMyTeam.Services.Interfaces.IShopService shopService, ITelemetryService telemetryService, MenuViewModel menuViewModel, IInventoryPersonsCachingService inventoryPersonsCachingService)
        {
            Model = new UpgradeDetailsPlayerBindingModel();

            _shopService = shopService;
            _menuViewModel = menuViewModel;
            _inventoryService = inventoryService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;

            // UpgradeTapped hands this command to the missing-coins popup; unlike the close and
            // upgrade commands, it does not observe CanExecute.
            BuyCoinsCommand = new DelegateCommand(async () => await BuyCoins());

            CloseTappedCommand = new DelegateCommand(async () => await Close()).ObservesCanExecute(() => CanExecute);
            UpgradeTappedCommand = new DelegateCommand(async () => await UpgradeTapped()).ObservesCanExecute(() => CanExecute);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Copies a card binding into Model and keeps the binding itself, whose Id the later
        /// upgrade call reads. Level is one below NextLevel, so a card with NextLevel 4 shows level
        /// 3; GivenGps shows a range, so min 10 and max 25 give "10 - 25".
        /// </summary>
        private void SetModel(InventoryPersonTestBinding model)
        {
            Model.InventoryPersonBindingModel = model;
            Model.Name = model.Name;
            Model.Level = model.NextLevel - 1;
            Model.Rarity = model.Rarity;
            Model.PlayerImg = model.Image;
            Model.NextLevel = model.NextLevel;
            Model.Avarage = model.AverageText;
            Model.Competition = model.Competition;
            Model.UpgradePrice = model.UpgradePrice;
            // Only a position of exactly "COACH" marks the card as a coach; the comparison is
            // case-sensitive.
            Model.IsCoach = model.Position == "COACH";
            // Team is blank when there is no competition; otherwise it is the upper-cased team, or
            // null when Team is null.
            Model.Team = model.Competition == null ? "" : model.Team?.ToUpper();
            Model.GivenGps = $"{model.UpgradeMinGoalPoints} - {model.UpgradeMaxGoalPoints}";
            // Upgradeable picks the highlighted bar, the upgradable copies icon and the white
            // label; otherwise the plain bar, the plain icon and the other label colour are used.
            Model.ProgressBarImage = model.Upgradeable ? "person_upgrade_bar_upgradable_bg" : "person_upgrade_bar_bg";
            Model.ProgressCardIcon = model.Upgradeable ? "icon_upgradable_person_copies.svg" : "icon_person_copies.svg";
            Model.ProgressBarLabelColor = model.Upgradeable ? "#FFFFFF" : "#AFFA3B";
        }

        /// <summary>
        /// Clears CanExecute, which the close and upgrade commands observe, while the back
        /// navigation runs, and sets it again afterwards.
        /// </summary>
        private async Task Close()
        {
            CanExecute = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        /// <summary>
        /// Buys exactly the MissingCoins worked out in UpgradeTapped for the current user, then
        /// navigates back before clearing the loading indicator. Only a Success status goes on to
        /// the upgrade; any other status shows the not-enough-diamonds message. An exception shows
        /// the generic error, is tracked and navigates back again.
        /// </summary>
        private async Task BuyCoins()
        {
            try
            {
                Model.IsBonusVisible = false;
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
                var response = await _shopService.BuyCoinsAsync(new BuyCoinsDto()
                {
                    CoinAmount = Model.MissingCoins,
                    UserId = Settings.UserInfo.Id
                });
                await Close();
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                if (response.Status == BuyCoinsStatus.Success)
                {
                    await SetAnimation();
                    return;
                }
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("NOT ENOUGH DIAMONDS"), true));
            }
            catch (Exception ex)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                _telemetryService.TrackException(ex);
                await Close();
            }
        }

        /// <summary>
        /// Loads the card with the given person id from the inventory cache; with no match, Model
        /// keeps its earlier values. IsLoaded is set after the try block, so it becomes true even
        /// when the lookup failed and the screen was closed.
        /// </summary>
        private async Task Set(long id)
        {
            try
            {
                var cache = _inventoryPersonsCachingService.Get();
                // The id is matched against the nested Person's Id, not the inventory entry's own
                // id; the first match wins.
                var person = cache.FirstOrDefault(p => p.Person.Id == id);

                if (person != null)
                {
                    var model = new InventoryPersonTestBinding(person);
                    SetModel(model);
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                await Close();
            }

            Model.IsLoaded = true;
        }

        /// <summary>
        /// Upgrades directly when coins cover the price. Otherwise it works out the shortfall, e.g.
        /// a price of 500 with 320 coins gives 180 missing coins, converts that to a diamond cost
        /// and opens the missing-coins popup with BuyCoinsCommand. The loading indicator is cleared
        /// at the end on every path, including after an error.
        /// </summary>
        private async Task UpgradeTapped()
        {
            try
            {
                Model.IsBonusVisible = false;
                if (Model.UpgradePrice > Settings.UserInfo.Coins)
                {
                    Model.MissingCoins = (int)Model.UpgradePrice - Settings.UserInfo.Coins;
                    Model.DiamondCost = Converter.ConvertCoinsToDiamonds(Model.MissingCoins);
                    await _navigationService.Navigate(new MissingCoins(Model.MissingCoins, Model.DiamondCost, BuyCoinsCommand), Enums.PageType.Popup);
                }
                else
                {
                    await SetAnimation();
                }
            }
            catch (Exception e)
            {
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                _telemetryService.TrackException(e);
                await Close();
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Runs the upgrade: the rolling state shows and the button stays hidden for a fixed 2
        /// seconds before the service call. Exceptions are not caught here; both callers wrap the
        /// call in their own try blocks, which show the error and close.
        /// </summary>
        private async Task SetAnimation()
        {
            Model.IsRolling = true;
            Model.UpgradeButtonVisible = false;
            await Task.Delay(2000);

            var result = await _inventoryService.UpgradePersonAsync(new UpgradeInventoryPersonDto()
            {
                UserId = Settings.UserInfo.Id,
                InventoryPersonId = Model.InventoryPersonBindingModel.Id
            });

            // A null result and a non-success status both close the screen, show the generic error
            // and track an exception naming the user id.
            if (result == null)
            {
                await Close();
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                _telemetryService.TrackException(new Exception($"result is null for _inventoryService.UpgradePersonAsync userId : {Settings.UserInfo.Id}"));
            }
            else if (result.Status == UpgradeInventoryPersonStatus.Success)
            {
                // Fetches the upgraded card again, keyed by the inventory id, so Model can show
                // its new values.
                var personDto = await _inventoryPersonsCachingService.Refresh(Model.InventoryPersonBindingModel.Id);

                if (personDto != null)
                {
                    var model = new InventoryPersonTestBinding(personDto);
                    Model.IsRolling = false;
                    // IsRollingEnded and NewGoalPoints are set on the binding model type, not on
                    // Model, so every instance shares them.
                    UpgradeDetailsPlayerBindingModel.IsRollingEnded = false;
                    UpgradeDetailsPlayerBindingModel.NewGoalPoints = model.GoalPoints;
                    // The half-second pause comes between ending the roll and loading the new card
                    // values.
                    await Task.Delay(500);
                    SetModel(model);
                    // GoalPointsEarned is nullable; .Value throws when it is null, and the
                    // caller's catch then shows the error and closes.
                    Model.BonusGP = result.GoalPointsEarned.Value;
                    Model.IsBonusVisible = true;
                    // The button is hidden when the card can no longer be upgraded or is at max
                    // level; the menu indicators are refreshed only then.
                    if (!model.Upgradeable || model.IsMaxLevel)
                    {
                        Model.UpgradeButtonVisible = false;
                        _menuViewModel.UpdateIndicators();
                    }
                    else
                    {
                        Model.UpgradeButtonVisible = true;
                    }

                    // Uses the same inventory id as the refresh and runs only after Model has been
                    // reloaded.
                    await _inventoryPersonsCachingService.Update(Model.InventoryPersonBindingModel.Id);
                }
                else
                {
                    // When the refresh returns nothing, the previous card binding is restored into
                    // Model and the roll ends; the screen stays open with an error message.
                    SetModel(Model.InventoryPersonBindingModel);
                    Model.IsRolling = false;
                    UpgradeDetailsPlayerBindingModel.IsRollingEnded = false;

                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                    _telemetryService.TrackException(new Exception($"result is null for _inventoryPersonsCachingService.Refresh userId : {Settings.UserInfo.Id}"));
                }
            }
            else
            {
                await Close();
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
                _telemetryService.TrackException(new Exception($"result is {result.Status} for _inventoryService.UpgradePersonAsync userId : {Settings.UserInfo.Id}"));
            }
        }

        #endregion

        #region Events

        public override void Subscribe()
        {
            // The message payload is the person id passed to Set.
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetUpgradePerson, async (s, o) => await Set(o));
        }

        public override void Unsubscribe()
        {
            // The type arguments repeat the subscription's, since MessagingCenter removes only a
            // subscription registered with the same sender and argument types.
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetUpgradePerson);
        }

        #endregion
    }
}
