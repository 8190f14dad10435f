/*
 * Sets up the app's dependency container and handles the app moving to the background and back.
 * RegisterTypes builds one service configuration from static settings and registers that object as
 * an instance. It then maps service interfaces, caching services, SignalR hubs, purchase and ad
 * providers, and view models. Most of these are singletons shared by every consumer. OnSleep and
 * OnResume flip IsInForeground, resolve the page-tracking and telemetry singletons from the same
 * container, and block until the telemetry stop or start call finishes.
 */
namespace Talvoto.BeatMyTeam.XF
{
    using FFImageLoading;
    using global::Xamarin.Forms;
    using Talvoto.BeatMyTeam.XF.Services;
    using Talvoto.BeatMyTeam.XF.AppSettings;
    using Talvoto.BeatMyTeam.XF.Services.CachingServices;
    using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
    using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Services;
    using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
    using Talvoto.BeatMyTeam.XF.SignalR;
    using Talvoto.BeatMyTeam.XF.Views;
    using MR.Gestures;
    using Prism;
    using Prism.DryIoc;
    using Prism.Ioc;
    using Xamarin.Essentials;
    using system = System;
    using Talvoto.BeatMyTeam.XF.ViewModels;
    using MainViewModel = Talvoto.BeatMyTeam.XF.ViewModels.MainViewModel;
    using Plugin.BazaarInAppBilling;

    public partial class App : PrismApplication
    {
        /// <summary>
        /// Prism calls this to fill the container. These calls only describe how each type is
        /// built, and constructor dependencies between the registered types are met from these same
        /// registrations.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Built once from the static ConfigurationSettings values: server, web app, App
            // Center, push, NFTational and authentication endpoints, client credentials and app
            // key. It is registered as an instance further down, so every service that takes
            // ServiceConfiguration shares this object.
            var serviceConfiguration = new BeatMyTeam.Services.Services.ServiceConfiguration(
                ConfigurationSettings.BeatMyTeamService.ServerBaseUrl,
                ConfigurationSettings.BeatMyTeamService.WebAppUrl,
                ConfigurationSettings.BeatMyTeamService.AppCenterBaseUrl,
                ConfigurationSettings.BeatMyTeamService.PushNotificationServer,
                ConfigurationSettings.BeatMyTeamService.NFTationalUrl,
                ConfigurationSettings.BeatMyTeamService.ServiceAuthentication.AuthenticationEndpoint,
                ConfigurationSettings.BeatMyTeamService.ServiceAuthentication.ClientId,
                ConfigurationSettings.BeatMyTeamService.ServiceAuthentication.Scope,
                ConfigurationSettings.BeatMyTeamService.ServiceAuthentication.ClientSecret,
                ConfigurationSettings.BeatMyTeamService.AppKey
                );

            // Client-side view helpers kept as singletons, so any state they hold survives
            // navigation between pages.
            containerRegistry.RegisterSingleton<IFTUEViewService, FTUEViewService>();
            containerRegistry.RegisterSingleton<IJoinAnimationService, JoinAnimationService>();
            containerRegistry.RegisterSingleton<IReleaseViewService, ReleaseViewService>();

            // Backend service facades, one instance each for the app's lifetime. GameDaysService
            // below comes from a different namespace than its neighbours.
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IUserAccountService, BeatMyTeam.Services.Services.UserAccountService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IFTUEService, BeatMyTeam.Services.Services.FTUEService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IPackService, BeatMyTeam.Services.Services.PackService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IDeckService, BeatMyTeam.Services.Services.DeckService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IUserService, BeatMyTeam.Services.Services.UserService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IShopService, BeatMyTeam.Services.Services.ShopService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IWeekService, BeatMyTeam.Services.Services.WeekService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IBundleService, BeatMyTeam.Services.Services.BundleService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IMissionService, BeatMyTeam.Services.Services.MissionService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IFriendsService, BeatMyTeam.Services.Services.FriendsService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IContestService, BeatMyTeam.Services.Services.ContestService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IMatchesService, BeatMyTeam.Services.Services.MatchesService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IGameDaysService, BeatMyTeam.Services.GameDaysService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IInventoryService, BeatMyTeam.Services.Services.InventoryService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.ICombinationService, BeatMyTeam.Services.Services.CombinationService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.ILeaderboardService, BeatMyTeam.Services.Services.LeaderboardService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.ICampaignsService, BeatMyTeam.Services.Services.CampaignsService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.INotificationService, BeatMyTeam.Services.Services.NotificationService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IPrizeService, BeatMyTeam.Services.Services.PrizeService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IPersonService, BeatMyTeam.Services.Services.PersonService>();
            // Each interface in this block has exactly one mapping, so its position among the
            // backend services does not affect what is resolved.
            containerRegistry.RegisterSingleton<ISignalRService, SignalRService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.ICommonSettingsService, BeatMyTeam.Services.Services.CommonSettingsService>();
            // Register rather than RegisterSingleton gives a new instance on every resolve, so
            // QuickTrainingProcessorService, CompetitionService and NetworkService share no state
            // between the consumers that receive them.
            containerRegistry.Register<Interfaces.IQuickTrainingProcessorService, Services.QuickTrainingProcessorService>();
            containerRegistry.Register<BeatMyTeam.Services.Interfaces.ICompetitionService, BeatMyTeam.Services.Services.CompetitionService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IAdService, BeatMyTeam.Services.Services.AdService>();
            containerRegistry.Register<BeatMyTeam.Services.Interfaces.INetworkService, BeatMyTeam.Services.Services.NetworkService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IReleaseService, BeatMyTeam.Services.Services.ReleaseService >();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IFeatureService, BeatMyTeam.Services.Services.FeatureService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.IConfigurationService, BeatMyTeam.Services.Services.ConfigurationService>();
            containerRegistry.RegisterSingleton<BeatMyTeam.Services.Interfaces.ICollectiblesService, BeatMyTeam.Services.Services.CollectiblesService>();

            // The services from ConnectionService onward are registered by concrete type, so
            // consumers must depend on the class itself rather than an interface.
            containerRegistry.RegisterSingleton<IGuestLoginService, GuestLoginService>();
            containerRegistry.RegisterSingleton<ConnectionService>();
            containerRegistry.RegisterSingleton<UserProfileService>();
            containerRegistry.RegisterSingleton<BMTNavigationService>();
            // RegisterInstance hands the container the object built above, and every resolve
            // returns that exact configuration instead of constructing a new one.
            containerRegistry.RegisterInstance(serviceConfiguration);
            containerRegistry.RegisterSingleton<PathNavigationService>();
            containerRegistry.RegisterSingleton<ApplicationInitializationService>();

            containerRegistry.RegisterSingleton<ILeaderboardHandlingService, LeaderboardHandlingService>();
            containerRegistry.RegisterSingleton<PushNotificationService>();
            containerRegistry.RegisterSingleton<ITelemetryService, TelemetryService>();
            containerRegistry.RegisterSingleton<IPageTrackingService, PageTrackingService>();
            // CacheSyncService is exposed as ISyncService. Each caching service below is a
            // singleton, so cached data is shared by every view model that uses it.
            containerRegistry.RegisterSingleton<ISyncService, CacheSyncService>();
            containerRegistry.RegisterSingleton<ICompetitionsCachingService, CompetitionsCachingService>();
            containerRegistry.RegisterSingleton<IInventoryPersonsCachingService, InventoryPersonsCachingService>();
            containerRegistry.RegisterSingleton<IInventoryBoostersCachingService, InventoryBoostersCachingService>();
            containerRegistry.RegisterSingleton<IInventoryPacksCachingService, InventoryPacksCachingService>();
            containerRegistry.RegisterSingleton<IQuickTrainingCachingService, QuickTrainingCachingService>();
            // The interface and implementation names differ here:
            // IScheduledCombinationsCachingService resolves to ScheduledMatchesCachingService.
            containerRegistry.RegisterSingleton<IScheduledCombinationsCachingService, ScheduledMatchesCachingService>();
            containerRegistry.RegisterSingleton<IExtendedMapCachingService, ExtendedMapCachingService>();
            containerRegistry.RegisterSingleton<IFriendsCachingService, FriendsCachingService>();
            containerRegistry.RegisterSingleton<IContestRequestMapCachingService, ContestRequestMapCachingService>();
            containerRegistry.RegisterSingleton<IMatchesCachingService, MatchesCachingService>();
            containerRegistry.RegisterSingleton<ICommonSettingsCachingService, CommonSettingsCachingService>();
            containerRegistry.RegisterSingleton<IFeatureCachingService, FeatureCachingService>();
            // The settings classes are also container singletons, although the registration code
            // above reads ConfigurationSettings statically.
            containerRegistry.RegisterSingleton<LocalSettings>();
            containerRegistry.RegisterSingleton<ConfigurationSettings>();
            containerRegistry.RegisterSingleton<CloudSettings>();

            // The fluent chain adds a trigger service manager to the registry and attaches six
            // triggers to RatingPopupMetricTriggerService: IAP, InstallDate, TotalPlaytime,
            // LeaguePromoted, RatingRated and ReshowRating. It then builds an instance of that
            // service before the method returns.
            var triggerService = containerRegistry
                .AddTriggerServiceManager()
                .AddNewService<RatingPopupMetricTriggerService>()
                .WithTrigger<IAPTrigger>()
                .WithTrigger<InstallDateTrigger>()
                .WithTrigger<TotalPlaytimeTrigger>()
                .WithTrigger<LeaguePromotedTrigger>()
                .WithTrigger<RatingRatedTrigger>()
                .WithTrigger<ReshowRatingTrigger>()
                .BuildService<RatingPopupMetricTriggerService>();
            // The built trigger service is registered as an instance, so resolving
            // IRatingPopupService returns exactly the object configured with the triggers above.
            containerRegistry.RegisterInstance<IRatingPopupService>(triggerService);

            // Each hub is registered by concrete type as a singleton, so every consumer of a given
            // hub works with the same object.
            containerRegistry.RegisterSingleton<UserHub>();
            containerRegistry.RegisterSingleton<FriendsHub>();
            containerRegistry.RegisterSingleton<BellHub>();
            containerRegistry.RegisterSingleton<CombinationHub>();
            containerRegistry.RegisterSingleton<ContestHub>();
            containerRegistry.RegisterSingleton<DeckCardHub>();
            containerRegistry.RegisterSingleton<LeaderBoardHub>();
            containerRegistry.RegisterSingleton<MatchHub>();
            containerRegistry.RegisterSingleton<MissionHub>();

            // Both purchase implementations are mapped to IInAppPurchaseService. Which one a plain
            // resolve returns depends on how the container treats a second registration of the
            // same interface.
            containerRegistry.RegisterSingleton<IInAppPurchaseService, InAppPurchaseService>();
            containerRegistry.RegisterSingleton<IInAppPurchaseService, BazaarInAppPurchaseService>();
            // The ad provider is chosen once, during registration. If AdProviderTypeId equals the
            // integer value of AdProviderType.Tapsell, TapsellManager is used. Any other value,
            // including an unknown id, falls back to AdMobManager. Changing the setting after
            // startup does not swap the registered manager.
            if (ConfigurationSettings.BeatMyTeamService.AdProviderTypeId == (int)Enums.AdProviderType.Tapsell)
                containerRegistry.RegisterSingleton<Ads.IAdManager, Ads.TapsellManager>();
            else
                containerRegistry.RegisterSingleton<Ads.IAdManager, Ads.AdMobManager>();

            // view - model
            containerRegistry.RegisterSingleton<ViewModels.MainViewModel>();
            // View models are singletons, so returning to a page reuses the same view model and
            // whatever state it already loaded.
            containerRegistry.RegisterSingleton<ViewModels.MissionsViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.InventoryViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.ContestsViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.NewContestsViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.HeaderViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.ShopViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.SpecialOffersViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.NewReleaseViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.RatingViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.AdsViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.CollectiblesViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.MenuViewModel>();
            containerRegistry.RegisterSingleton<ViewModels.PhoneMemoryViewModel>();
        }


        /// <summary>
        /// Runs when the app leaves the foreground. The flag is cleared before the services are
        /// resolved by Type from the application's container and cast with as.
        /// </summary>
        protected override void OnSleep()
        {
            base.OnSleep();
            IsInForeground = false;
            var trackingService = Current.Container.Resolve(typeof(IPageTrackingService)) as IPageTrackingService;
            var telemetryService = Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;

            // Page tracking is notified first, then telemetry records the stop.
            trackingService.OnSleep();
            // Wait blocks the calling thread until the stop event is tracked, so sleep handling
            // does not return before it finishes. A failure in the task is rethrown here wrapped
            // in an AggregateException.
            telemetryService.TrackAppStop().Wait();
        }

        /// <summary>
        /// Runs when the app returns to the foreground, mirroring OnSleep with the flag set first
        /// and the same two services resolved the same way.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            IsInForeground = true;
            var trackingService = Current.Container.Resolve(typeof(IPageTrackingService)) as IPageTrackingService;
            var telemetryService = Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;

            trackingService.OnResume();
            // Blocks until the start event is tracked, just as OnSleep waits on the stop event, so
            // the two telemetry calls do not overlap across quick sleep and resume cycles.
            telemetryService.TrackAppStart().Wait();
        }
    }
}
