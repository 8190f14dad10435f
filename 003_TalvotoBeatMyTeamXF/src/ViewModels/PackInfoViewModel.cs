/*
 * Drives the pack-details popup. It receives the selected pack through the MessagingCenter
 * SetPackInfo message and copies its details into the bound Model. It also handles the Buy and
 * Close taps. Buying closes the popup, shows the OpeningPack page and starts its animation. It
 * then either opens an owned pack through the inventory service or buys a shop pack through the
 * pack service, and passes the result to the opening page by message. On failure it steps back off
 * the opening page, logs to telemetry and posts an error message.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services;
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
using Prism.Commands;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public partial class PackInfoViewModel : ViewModelBase
    {
        private readonly IPackService _packService;
        private readonly IFTUEService _fTUEService;
        private readonly IInventoryService _inventoryService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly IInventoryPacksCachingService _inventoryPacksService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private readonly BMTNavigationService _navigationService;

        /// <summary>
        /// A single instance, created in the constructor and refilled by each SetPackInfo message,
        /// so the view binds to it once.
        /// </summary>
        public PackInfoBindingModel Model { get; }

        public DelegateCommand BuyTappedCommand { get; private set; }
        public DelegateCommand CloseTappedCommand { get; private set; }

        private async Task Buy()
        {
            // Clearing CanExecute disables both Buy and Close until this flow finishes, so
            // repeated taps cannot start a second purchase meanwhile.
            CanExecute = false;
            try
            {
                // Client-side balance check against the cached diamond count: with 10 diamonds and
                // a Cost of 13 the else branch posts the not-enough-diamonds message and the popup
                // stays open.
                if (Convert.ToDouble(Settings.UserInfo.Diamonds) >= Model.Cost)
                {
                    // The popup is dismissed and the opening page is shown with its animation
                    // before any server call, so each failure branch below navigates back once
                    // more to leave the opening page.
                    await _navigationService.BackNavigate("PackInfo");
                    await _navigationService?.Navigate(new OpeningPack(), PageType.Page);
                    MessagingCenter.Send<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation, new PackAnimationModal { TypeId = Model.Id, PackPage = PackPage.PackInfo });
                    if (Model.IsInventoryPack)
                    {
                        // Owned packs are opened by their inventory id (PackId), not by the pack
                        // definition id.
                        var openPackResult = await _inventoryService.OpenPackAsync(new OpenPackDto { UserId = Settings.UserInfo.Id, InventoryPackId = Model.PackId });
                        if (openPackResult != null && openPackResult.Status == OpenPackResult.OpenPackStatus.Success)
                        {
                            MessagingCenter.Send<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems, new PackResultModel { OpenPackResult = openPackResult, PackTypeId = (int)Model.Type });
                            // The pack is dropped from the inventory pack cache only after a
                            // successful open.
                            await _inventoryPacksService.Remove(Model.PackId);
                        }
                        else
                        {
                            await _navigationService.BackNavigate();

                            // A null result also lands here, and the null-conditional then leaves
                            // the status empty in the logged text.
                            _telemetryService.TrackException(new Exception($"Buy PACK : openPackResult : {openPackResult?.Status}"));
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                        }
                    }
                    else
                    {
                        // Shop and contest packs are bought by definition id (Id), with the
                        // combination id and the training flag sent as IsVirtualContest.
                        var buyPackResult = await _packService.BuyPackAsync(new BuyPackDto { UserId = Settings.UserInfo.Id, PackId = Model.Id, CombinationId = Model.CombinationId, IsVirtualContest = Model.IsTrainingPack });
                        if (buyPackResult != null && buyPackResult.Status == BuyPackResult.BuyPackStatus.Success)
                        {
                            MessagingCenter.Send<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems, new PackResultModel { BuyPackResult = buyPackResult, PackTypeId = (int)Model.Type });
                        }
                        else
                        {
                            await _navigationService.BackNavigate();

                            _telemetryService.TrackException(new Exception($"Buy PACK : buyPackResult : {buyPackResult?.Status}"));
                            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                        }
                    }
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No_Enough_Dimond"), true));
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown above ends here and is logged, then navigation steps back
                // once before the error message is shown.
                _telemetryService.TrackException(ex);
                await _navigationService.BackNavigate();

                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }
            // Reached after every branch above, and re-enables both commands.
            CanExecute = true;
        }
        private async Task Close()
        {
            // Uses the same CanExecute guard as Buy, so Close is disabled while a purchase runs.
            CanExecute = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        /// <summary>
        /// Fills the popup from the pack that SetPackInfo carries. An owned pack is opened by its
        /// inventory id (PackId); a shop or contest pack is bought by the pack's own id (Id). The
        /// cost in diamonds is the unlock price of a locked owned pack, else the purchase price.
        /// </summary>
        private void Set(InventoryPackBindingModel pack)
        {
            Model.Closed = false;
            // Without pack details, the pack's own Id doubles as the definition id.
            Model.Id = pack.Pack?.Id ?? pack.Id;
            Model.PackId = pack.Id;
            Model.Type = pack.Type;
            Model.Name = pack.Type.ToString();
            Model.IsInventoryPack = pack.IsInventoryPack;
            Model.IsTrainingPack = pack.IsTrainingPack;
            Model.CombinationId = pack.RespectiveCombinationId;
            // Example: UnlockPrice null and PurchasePrice 12.3 gives Ceiling 13; both missing
            // gives 0.
            Model.Cost = (int)Math.Ceiling(pack.UnlockPrice ?? pack.Pack?.PurchasePrice ?? 0);
            Model.CloseIsVisible = true;
            // Without pack details, the card, coin and diamond fields keep whatever the previous
            // pack set, because Model is reused.
            if (pack.Pack != null)
            {
                Model.CardsNum = pack.Pack.TotalCards;
                Model.PersonCardsNum = pack.Pack.PersonsCards.ToString();
                // Ranges are rendered as text, for example MinCoins 100 and MaxCoins 500 become
                // "100-500".
                Model.Coins = $"{pack.Pack.MinCoins}-{pack.Pack.MaxCoins}";
                Model.Diamonds = $"{pack.Pack.MinDiamonds}-{pack.Pack.MaxDiamonds}";
                Model.RareCards = pack.Pack.GuaranteedRareCards;
                Model.TopCards = pack.Pack.GuaranteedTopCards;
                Model.LegendCards = pack.Pack.GuaranteedLegendCards;
                // Each guaranteed-card row is visible only when its count is positive.
                Model.RareCardVisibility = Model.RareCards > 0;
                Model.TopCardVisibility = Model.TopCards > 0;
                Model.LegendCardVisibility = Model.LegendCards > 0;
            }
            Model.TimeVisibility = pack.IsTimer;
            Model.LabelUnlockingTimeVisibility = pack.IsTimer;
            // "g" gives the current culture's short date and time, and a null UnlockDateTime
            // leaves the field null.
            Model.UnlockingDateTime = pack.UnlockDateTime?.ToLocalTime().ToString("g");
        }

        public override void Subscribe()
        {
            // The pack itself is the message sender, so Set receives it as the callback argument.
            // The popup is filled only if SetPackInfo is sent while this subscription is active.
            MessagingCenter.Subscribe<InventoryPackBindingModel>(this, MessagingEvents.SetPackInfo, Set);
        }

        public override void Unsubscribe()
        {
            // Closed follows the subscription: it is true after Unsubscribe and false again once
            // Set fills a new pack.
            Model.Closed = true;
            // Must use the same sender type and message name as Subscribe for the handler to be
            // removed.
            MessagingCenter.Unsubscribe<InventoryPackBindingModel>(this, MessagingEvents.SetPackInfo);
        }

        public PackInfoViewModel(BMTNavigationService bMTNavigationService, IPackService packService, IFTUEService fTUEService, IInventoryService inventoryService, ITelemetryService telemetryService, UserProfileService userProfileService,
            IInventoryPacksCachingService inventoryPacksService, IInventoryPersonsCachingService inventoryPersonsCachingService)
        {
            Model = new PackInfoBindingModel();
            _packService = packService;
            _fTUEService = fTUEService;
            _inventoryService = inventoryService;
            _telemetryService = telemetryService;
            _userProfileService = userProfileService;
            _inventoryPacksService = inventoryPacksService;
            _navigationService = bMTNavigationService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;

            BuyTappedCommand = new DelegateCommand(async () => { await Buy(); }).ObservesCanExecute(() => CanExecute);
            CloseTappedCommand = new DelegateCommand(async () => { await Close(); }).ObservesCanExecute(() => CanExecute);
        }

    }
}
