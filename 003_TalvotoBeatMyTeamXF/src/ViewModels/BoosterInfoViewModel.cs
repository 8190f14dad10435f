/*
 * Drives a booster detail popup. One of four message payloads fills a shared
 * BoosterInfoBindingModel, and the plus and minus commands scale the quantity and the total price.
 * The buy command either spends diamonds or trades in lower-tier fan support boosters. Every
 * command is gated by the inherited CanExecute flag, which each handler clears while it runs and
 * sets again on exit. After a successful purchase the inventory boosters cache is updated or
 * reloaded. Subscribe must run before any payload arrives, and Unsubscribe drops the model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class BoosterInfoViewModel : ViewModelBase
    {
        private readonly IInventoryService _inventoryService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;

        /// <summary>
        /// Holds everything the popup shows: InitialPurchasePriceAmount keeps the unit price, while
        /// PurchasePriceAmount holds the total for the current Quantity.
        /// </summary>
        public BoosterInfoBindingModel Model { get; set; }

        public DelegateCommand BuyTappedCommand { get; }
        public DelegateCommand PlusTappedCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand MinusTappedCommand { get; }
        
        public BoosterInfoViewModel(BMTNavigationService navigationService, IInventoryService inventoryService,
            ITelemetryService telemetryService,
            IInventoryBoostersCachingService inventoryBoostersCachingService)
        {
            Model = new BoosterInfoBindingModel();
            _inventoryService = inventoryService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;
            // All four commands observe the same CanExecute flag, so while one handler runs the
            // others are disabled as well.
            PlusTappedCommand = new DelegateCommand(PlusTapped).ObservesCanExecute(() => CanExecute);
            MinusTappedCommand = new DelegateCommand(MinusTapped).ObservesCanExecute(() => CanExecute);
            BuyTappedCommand = new DelegateCommand(async () => { await Buy(); }).ObservesCanExecute(() => CanExecute);
            CloseTappedCommand = new DelegateCommand(async () => { await Close(); }).ObservesCanExecute(() => CanExecute);
        }

        /// <summary>
        /// Adds one unit and rescales the total from the unit price. For a unit price of 50 and a
        /// quantity of 2, the quantity becomes 3 and the total 150. A quantity of zero or less is
        /// left untouched.
        /// </summary>
        private void PlusTapped()
        {
            CanExecute = false;

            if (Model.Quantity > 0)
            {
                Model.Quantity += 1;
                Model.PurchasePriceAmount = (Model.InitialPurchasePriceAmount * Model.Quantity);
            }

            CanExecute = true;
        }
        
        /// <summary>
        /// Removes one unit but never goes below 1. For a unit price of 50 and a quantity of 2, the
        /// quantity becomes 1 and the total 50.
        /// </summary>
        private void MinusTapped()
        {
            CanExecute = false;
            if (Model.Quantity > 1)
            {
                Model.Quantity -= 1;
                Model.PurchasePriceAmount = (Model.InitialPurchasePriceAmount * Model.Quantity);
            }

            CanExecute = true;
        }

        /// <summary>
        /// Fills the popup from a deck booster, whose id is taken from the numeric value of its
        /// booster type. Name, icon and description come from the rarity lookup for that type, a
        /// null copy count becomes 0, and the buy button is hidden for automatic boosters.
        /// </summary>
        private void Init(DeckBoosterBindingModel model)
        {
            var rarity = InventoryBoosterBindingModel.GetRarity(model.Type);
            Model.Type = model.Type;
            Model.BuyIsVisible = true;
            Model.Id = (int)model.Type;
            Model.Name = rarity.Name;
            Model.Icon = rarity.Icon;
            Model.Copies = model.Copies ?? 0;
            Model.BuyIsVisible = !model.Automatic;
            Model.PurchasePriceAmount = model.PurchasePriceAmount;
            Model.PurchasePriceCurrency = model.PurchasePriceCurrency;
            // The incoming price is stored twice: as the shown total, and as the unit price that
            // PlusTapped and MinusTapped multiply by the quantity.
            Model.InitialPurchasePriceAmount = model.PurchasePriceAmount;
            Model.Description = rarity.Description;
            SetTipAndTipVisibility(model.Type);
        }

        /// <summary>
        /// Fills the popup from an inventory booster. Unlike the deck variants, this shows the buy
        /// button in every case and takes the copy count as it is.
        /// </summary>
        private void Init(InventoryBoosterBindingModel model)
        {
            var rarity = InventoryBoosterBindingModel.GetRarity(model.Type);
            Model.Id = model.Id;
            Model.Type = model.Type;
            Model.BuyIsVisible = true;
            Model.Copies = model.Copies;
            Model.Name = rarity.Name;
            Model.Icon = rarity.Icon;
            Model.PurchasePriceAmount = model.PurchasePriceAmount;
            Model.PurchasePriceCurrency = model.PurchasePriceCurrency;
            Model.InitialPurchasePriceAmount = model.PurchasePriceAmount;
            Model.Description = rarity.Description;
            
            SetTipAndTipVisibility(model.Type);
        }

        /// <summary>
        /// Fills the popup from a deck inventory booster, keeping its own id, turning a null copy
        /// count into 0 and hiding the buy button for automatic boosters.
        /// </summary>
        private void Init(DeckInventoryBoosterBindingModel model)
        {
            var rarity = InventoryBoosterBindingModel.GetRarity(model.Type);
            Model.Id = model.Id;
            Model.Type = model.Type;
            Model.Copies = model.Copies ?? 0;
            Model.BuyIsVisible = !model.Automatic;
            Model.Name = rarity.Name;
            Model.Icon = rarity.Icon;
            Model.PurchasePriceAmount = model.PurchasePriceAmount;
            Model.PurchasePriceCurrency = model.PurchasePriceCurrency;
            Model.InitialPurchasePriceAmount = model.PurchasePriceAmount;
            Model.Description = rarity.Description;
            
            SetTipAndTipVisibility(model.Type);
        }

        /// <summary>
        /// Fills the popup from a booster id by looking it up among the cached booster types, and
        /// an unknown id leaves the model as it was. Copies are not set here. For automatic
        /// boosters the shown price is null, while the unit price is still stored.
        /// </summary>
        private void Init(long id)
        {
            var booster = _inventoryBoostersCachingService.GetBoosterTypes().FirstOrDefault(b => b.Id == id);

            if (booster != null)
            {
                var inventoryRarity = InventoryBoosterBindingModel.GetRarity(booster.Type);
                Model.Id = booster.Id;
                Model.Type = booster.Type;
                Model.Name = inventoryRarity.Name;
                Model.Icon = inventoryRarity.Icon;
                Model.BuyIsVisible = !booster.IsAutomatic;
                Model.Description = inventoryRarity.Description;
                Model.PurchasePriceCurrency = booster.PurchaseCurrency;
                Model.InitialPurchasePriceAmount = booster.PurchasePrice;
                Model.PurchasePriceAmount = !booster.IsAutomatic ? booster.PurchasePrice : null;

                SetTipAndTipVisibility(booster.Type);
            }
        }

        /// <summary>
        /// Sets a trade tip for the three fan support tiers and the shared automatic activation tip
        /// for the three match reward types. Any other type leaves Tip and IsTipVisible with
        /// whatever values they already hold.
        /// </summary>
        private void SetTipAndTipVisibility(BoosterType type)
        {
            switch (type)
            {
                case BoosterType.TrainingRole1SmallSupporterBooster:
                    Model.Tip = Translations.Get("You can win Small Fans Support boosters by joining more Trainings");
                    Model.IsTipVisible = true;
                    break;
                case BoosterType.TrainingRole1MediumSupporterBooster:
                    Model.Tip = Translations.Get("You can win Medium Fans Support boosters by joining Trainings or by trading 6 Small Fans Support boosters");
                    Model.IsTipVisible = true;
                    break;
                case BoosterType.TrainingRole1LargeSupporterBooster:
                    Model.Tip = Translations.Get("You can win Large Fans Support boosters by joining Trainings or by trading 6 Medium Fans Support boosters");
                    Model.IsTipVisible = true;
                    break;
                default:
                    if (new[]
                    {
                        BoosterType.RecurrentWinningMatchReward, BoosterType.RecurrentWinningMatch2Reward,
                        BoosterType.WinningMatchReward
                    }.Contains(type))
                    {
                        Model.Tip = Translations.Get("This booster is automatically activated when the conditions above are mets");
                        Model.IsTipVisible = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Buys Model.Quantity units of the shown booster. Diamond-priced boosters are checked
        /// against the user's diamond balance. For any other currency, only medium and large fan
        /// support boosters are handled, each paid with copies of the tier below; other types do
        /// nothing.
        /// </summary>
        private async Task Buy()
        {
            CanExecute = false;
            if (Model.PurchasePriceCurrency == BoosterPurchaseCurrency.Diamond)
            {
                // Both values are compared as doubles. For a balance of 120 diamonds and a total
                // of 150, the purchase is refused with a message and no service call is made.
                if (Convert.ToDouble(Settings.UserInfo.Diamonds) >= Convert.ToDouble(Model.PurchasePriceAmount))
                {
                    try
                    {
                        var boosterResult = await _inventoryService.BuyBoosterAsync(new BuyBoosterDto
                        {
                            UserId = Settings.UserInfo.Id,
                            BoosterId = Model.Id,
                            Quantity = Model.Quantity
                        });

                        // A null result is treated the same as a failed status and shows the
                        // generic error message.
                        if (boosterResult != null &&
                            boosterResult.Status == BuyBoosterStatus.Success)
                        {
                            // If the booster already has an entry in the cached inventory, only
                            // that entry is updated; otherwise the whole cache is reloaded so the
                            // new booster appears.
                            var boosterResultModel = _inventoryBoostersCachingService.Get().FirstOrDefault(ib => ib.Booster.Id == Model.Id);

                            if (boosterResultModel == null)
                            {
                                await _inventoryBoostersCachingService.Refresh();
                            }
                            else
                            {
                                await _inventoryBoostersCachingService.Update(boosterResultModel.Id);
                            }

                            // On this path, navigation back happens before the success message is
                            // sent.
                            await _navigationService.BackNavigate("BoosterInfo");
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                                new MessageModel(Translations.Get("Purchase Status"),
                                    Translations.Get("Purchase successfully completed."),
                                    false, true));
                        }
                        else
                        {
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                                new MessageModel(Translations.Get("Oops"),
                                    Translations.Get("Error_Message"),
                                    false, true));
                        }
                    }
                    catch (Exception e)
                    {
                        _telemetryService.TrackException(e);
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                            new MessageModel(Translations.Get("Oops"),
                                Translations.Get("Error_Message"),
                                false, true));
                    }
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                        new MessageModel(Translations.Get("Oops"),
                            Translations.Get("You don't have enough diamonds to get this booster"),
                            true, true));
                }
            }
            else
            {
                switch (Model.Type)
                {
                    case BoosterType.TrainingRole1MediumSupporterBooster:
                        // The number of small fan support copies in the cache pays for a medium
                        // booster; 0 is used when no such entry is cached.
                        var fanSupport = _inventoryBoostersCachingService.Get().FirstOrDefault(ib => ib.Booster.Type == BoosterType.TrainingRole1SmallSupporterBooster);
                        await BuyFanSupportBooster(fanSupport?.Copies ?? 0);
                        break;
                    case BoosterType.TrainingRole1LargeSupporterBooster:
                        // A large booster is paid with the cached medium copies, again defaulting
                        // to 0.
                        var mediumBooster = _inventoryBoostersCachingService.Get().FirstOrDefault(ib => ib.Booster.Type == BoosterType.TrainingRole1MediumSupporterBooster);
                        await BuyFanSupportBooster(mediumBooster?.Copies ?? 0);
                        break;
                }
            }

            // Re-enables all commands once the purchase attempt has finished.
            CanExecute = true;
        }

        private async Task Close()
        {
            CanExecute = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }
        
        /// <summary>
        /// Trades lower-tier copies for Model.Quantity fan support boosters when the owned count
        /// covers the total price. With a unit price of 6 and a quantity of 2 the total is 12, so
        /// 10 copies are refused with "You need 12 small Fans Support boosters to get 2 medium". A
        /// ReturnFanSupportBoosterCount message from InventoryViewModel also calls this with a
        /// count.
        /// </summary>
        private async Task BuyFanSupportBooster(int boosterCopies)
        {
            if (boosterCopies >= Model.PurchasePriceAmount)
            {
                try
                {
                    var boosterResult = await _inventoryService.BuyBoosterAsync(new BuyBoosterDto
                    {
                        UserId = Settings.UserInfo.Id,
                        BoosterId = Model.Id,
                        Quantity = Model.Quantity
                    });

                    // On success the whole cache is reloaded rather than one entry, and the
                    // success message is sent before navigating back.
                    if (boosterResult.Status == BuyBoosterStatus.Success)
                    {
                        await _inventoryBoostersCachingService.Refresh();
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                            new MessageModel(Translations.Get("Purchase Status"), Translations.Get("Purchase successfully completed."),
                                false, true));
                        await _navigationService.BackNavigate("BoosterInfo");
                    }
                    else
                    {
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                            new MessageModel(Translations.Get("Oops"),
                                Translations.Get("Error_Message"),
                                false, true));
                    }
                }
                catch (Exception e)
                {
                    _telemetryService.TrackException(e);
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                        new MessageModel(Translations.Get("Oops"),
                            Translations.Get("Error_Message"),
                            false, true));
                }
            }
            else
            {
                switch (Model.Type)
                {
                    case BoosterType.TrainingRole1MediumSupporterBooster:
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                            new MessageModel(Translations.Get("Oops"),
                                string.Format(Translations.Get("You need {0} small Fans Support boosters to get {1} medium"), Model.PurchasePriceAmount, Model.Quantity),
                                false, true));
                        break;
                    case BoosterType.TrainingRole1LargeSupporterBooster:
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal,
                            new MessageModel(Translations.Get("Oops"),
                                string.Format(Translations.Get("You need {0} medium Fans Support boosters to get {1} large"), Model.PurchasePriceAmount, Model.Quantity),
                                false, true));
                        break;
                }
            }
            // The loading indicator is turned off after every outcome of the trade, including a
            // refusal.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// All four Init overloads listen on the same SetBoosterInfoPopup message, and
        /// MessagingCenter tells them apart by sender and argument types. For the three binding
        /// model types, the sender itself is the payload.
        /// </summary>
        public override void Subscribe()
        {
            MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetBoosterInfoPopup, (s, o) => { Init(o); });
            MessagingCenter.Subscribe<DeckBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup, Init);
            MessagingCenter.Subscribe<InventoryBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup, Init);
            MessagingCenter.Subscribe<DeckInventoryBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup, Init);
            // A fan support count sent by InventoryViewModel starts a trade directly, without
            // going through Buy or its CanExecute gating.
            MessagingCenter.Subscribe<InventoryViewModel, int>(this, MessagingEvents.ReturnFanSupportBoosterCount, async (s, o) => { await BuyFanSupportBooster(o); });
        }

        /// <summary>
        /// Removes every subscription made in Subscribe and sets Model to null. No handler that
        /// reads Model may run afterwards until Model is set again.
        /// </summary>
        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetBoosterInfoPopup);
            MessagingCenter.Unsubscribe<DeckBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup);
            MessagingCenter.Unsubscribe<InventoryBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup);
            MessagingCenter.Unsubscribe<DeckInventoryBoosterBindingModel>(this, MessagingEvents.SetBoosterInfoPopup);
            MessagingCenter.Unsubscribe<InventoryViewModel, int>(this, MessagingEvents.ReturnFanSupportBoosterCount);
            Model = null;
        }
    }
}
