/*
 * Sets up and tears down the deck page's view model: the constructor stores the injected services,
 * creates a fresh DeckBindingModel and wires the page's commands, and Unsubscribe undoes the
 * page's registrations when it closes. Unsubscribe clears the deck flags, removes the
 * MessagingCenter handlers, may stop the training music, detaches from two caching services,
 * broadcasts DeckClosing and disposes the loaded matches. Unsubscribe reads Model throughout, so
 * it relies on the constructor having already created it.
 */
using System;
using System.Collections.Generic;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MessagingEvents = Talvoto.BeatMyTeam.XF.Events.MessagingEvents;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        public override void Unsubscribe()
        {
            // Marks the instance as no longer subscribed before any handler is removed.
            IsSubscribed = false;

            // Resets the model's star state and the shared Settings.IsDeck flag so nothing reads
            // them as still true after the page closes.
            Model.IsStarsIn = false;
            Settings.IsDeck = false;
            // MessagingCenter only removes a handler whose subscriber, message name and type
            // arguments all match the original Subscribe call, so each generic signature here must
            // mirror the one used when subscribing.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.NavigateDeckUpgradeAll);
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.RefreshDeckPage);
            MessagingCenter.Unsubscribe<object, long>(this, MessagingEvents.SetUpgradePerson);
            // CloseDeckPage is removed twice, once with Model as subscriber and once with this,
            // because MessagingCenter tells subscriptions apart by subscriber reference.
            MessagingCenter.Unsubscribe<CustomPopupViewModel>(Model, MessagingEvents.CloseDeckPage);
            MessagingCenter.Unsubscribe<CustomPopupViewModel>(this, MessagingEvents.CloseDeckPage);
            MessagingCenter.Unsubscribe<CustomPopupViewModel>(this, MessagingEvents.DeckAddBooster);
            MessagingCenter.Unsubscribe<object, bool>(this, MessagingEvents.ToggleDeckNotification);
            MessagingCenter.Unsubscribe<BoosterInfoViewModel>(this, MessagingEvents.UpdateBoosterCount);
            MessagingCenter.Unsubscribe<object, ContestBindingModel>(this, MessagingEvents.EditDeckContest);
            MessagingCenter.Unsubscribe<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest);
            MessagingCenter.Unsubscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonTapped);
            MessagingCenter.Unsubscribe<DeckPersonCarouselBindingModel>(this, MessagingEvents.DeckAutoSelect);
            MessagingCenter.Unsubscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterTapped);
            MessagingCenter.Unsubscribe<DeckPersonCarouselBindingModel>(this, MessagingEvents.DeckBuyContestPack);
            MessagingCenter.Unsubscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonRemoveTapped);
            MessagingCenter.Unsubscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonDoubleTapped);
            MessagingCenter.Unsubscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonCaptainTapped);
            MessagingCenter.Unsubscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterRemoveTapped);
            MessagingCenter.Unsubscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterDoubleTapped);
            MessagingCenter.Unsubscribe<DeckInventoryPersonBindingModel>(this, MessagingEvents.InventoryPersonAddTapped);
            MessagingCenter.Unsubscribe<DeckInventoryBoosterBindingModel>(this, MessagingEvents.InventoryBoosterAddTapped);
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.PersonsRefreshed);
            MessagingCenter.Unsubscribe<DeckBoosterBindingModel>(this, MessagingEvents.BuyDeckBooster);
            MessagingCenter.Unsubscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEBuyPack);
            MessagingCenter.Unsubscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEAutoSelect);
            MessagingCenter.Unsubscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEStartTraining);

            // Music is only touched for a Training contest whose run flag is hidden; with the flag
            // visible, or for any other contest type, the music is left as it is.
            if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training &&
                !Model.RunFlagIsVisible)
            {
                DependencyService.Get<IAudio>().StartTrainingMusic(false);
            }

            MessagingCenter.Unsubscribe<object, List<CardDto>>(this, MessagingEvents.UpdateDeckPersons);

            // Both caching services are detached with the key "DeckViewModel" (from nameof), which
            // has to match the key used when this view model subscribed to them. This uses the
            // _inventoryBoostersService field, not the second booster caching field.
            _inventoryBoostersService.Unsubscribe(nameof(DeckViewModel));
            _inventoryPersonsCachingService.Unsubscribe(nameof(DeckViewModel));
            // Announces DeckClosing with this as sender once the teardown above is done, so other
            // listeners can react to the deck closing.
            MessagingCenter.Send<object>(this, MessagingEvents.DeckClosing);

            // Each match is disposed in place, but the objects stay in Model.Matches. The return
            // inside the lambda just ends each iteration.
            Model.Matches.ForEach(
                    x =>
                    {
                        x.Dispose();
                        return;
                    });
        }

        /// <summary>
        /// Receives two IInventoryBoostersCachingService arguments and keeps them in separate
        /// fields. Unsubscribe uses _inventoryBoostersService.
        /// </summary>
        public DeckViewModel(BMTNavigationService navigationService,
            IShopService shopService,
            IPackService packService,
            IMatchesService matchesService,
            IContestService contestService,
            ITelemetryService telemetryService,
            INotificationService notificationService,
            IInventoryService inventoryService,
            UserProfileService userProfileService,
            MainViewModel mainViewModel,
            IJoinAnimationService iJoinAnimationService,
            IInventoryBoostersCachingService inventoryBoostersService,
            IInventoryPersonsCachingService inventoryPersonsCachingService,
            IInventoryBoostersCachingService inventoryBoostersCachingService,
            IInventoryPacksCachingService inventoryPacksCachingService,
            IScheduledCombinationsCachingService scheduledCombinationsCachingService,
            ICompetitionsCachingService competitionsCachingService,
            ConnectionService connectionService,
            IContestRequestMapCachingService crMapCachingService)
        {
            // Model is created before anything else because the command lambdas and Unsubscribe
            // all dereference it.
            Model = new DeckBindingModel();
            _packService = packService;
            _shopService = shopService;
            _mainViewModel = mainViewModel;
            _contestService = contestService;
            _matchesService = matchesService;
            _inventoryService = inventoryService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;
            _notificationService = notificationService;
            _iJoinAnimationService = iJoinAnimationService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;
            _scheduledCombinationsCachingService = scheduledCombinationsCachingService;
            _competitionsCachingService = competitionsCachingService;
            _crMapCachingService = crMapCachingService;
            _connectionService = connectionService;
            _inventoryBoostersService = inventoryBoostersService;

            // The async lambda runs as an async void delegate, so Execute returns before BuyCoins
            // finishes, and an exception from it is raised on the synchronisation context rather
            // than to the caller.
            BuyCoinCommand = new DelegateCommand(
                async () => { await BuyCoins(); }
            );

            UpgradeAllCommand = new DelegateCommand(
                async () => { await UpgradeAll(); }
            );

            // Hides the guide popup only by clearing the empty-inventory flag. Nothing here sets
            // that flag back to true.
            HideGuidePopupCommand = new DelegateCommand(() => Model.IsInventoryEmtpty = false);

            // ObservesCanExecute listens for property-change notifications on CanExecute, so the
            // command becomes enabled or disabled only when that property raises PropertyChanged.
            ShowPeopleTappedCommand =
                new DelegateCommand(ShowPersons)
                    .ObservesCanExecute(() => CanExecute);

            ShowBoostersTappedCommand =
                new DelegateCommand(ShowBoosters)
                    .ObservesCanExecute(() => CanExecute);

            CloseTappedCommand =
                new DelegateCommand(async () => { await Close(); })
                    .ObservesCanExecute(() => CanExecute);

            RunVirtualContestCommand =
                new DelegateCommand(async () => { await RunVirtualContest(); })
                    .ObservesCanExecute(() => CanExecute);

            // Passes the command parameter on unchanged to CarouselPositionChanged, and like the
            // three commands above it is blocked while CanExecute is false.
            CarouselPositionChangedCommand =
                new DelegateCommand<object>(s => { CarouselPositionChanged(s); })
                    .ObservesCanExecute(() => CanExecute);

            // Each call flips the matches popup's visibility, so two calls in a row bring it back
            // to its previous state. Unlike the gated commands, this one is never disabled by
            // CanExecute.
            MatchesPopupCommand = new DelegateCommand(() =>
            {
                Model.MatchesIsVisible = !Model.MatchesIsVisible;
            });
        }
    }
}
