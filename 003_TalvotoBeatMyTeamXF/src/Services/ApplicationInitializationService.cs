/*
 * Runs the app's splash-screen startup sequence. It waits for connectivity, can clear cached data,
 * loads feature flags and cloud settings, and holds on prompts that wait for the user. It then
 * warms caches and images and initializes view models resolved from the Prism container, sending
 * progress percentages over MessagingCenter along the way. The `step` field names the current
 * stage, so telemetry for a failure shows where it happened. A network exception waits for
 * connectivity and restarts the whole sequence; any other exception shows an error modal and
 * returns null.
 */
using FFImageLoading;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.AppSettings;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers;
using Talvoto.BeatMyTeam.XF.Services.MetricTriggers.Triggers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Plugin.InAppBilling;
using Prism;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    /// <summary>
    /// Holds injected caching services and keeps a little per-run state: `step`, the navigation
    /// parameters and the last result. InitializeAsync reads and writes that state as it moves
    /// through the startup stages.
    /// </summary>
    public class ApplicationInitializationService
    {
        private CloudSettings _cloudSettings;
        private IUserService _userService;


        private readonly ITelemetryService _telemetryService;
        /// <summary>
        /// Polled by InitializeAsync before startup and again after a network failure, through
        /// IsInternetConnectionAvailable.
        /// </summary>
        private ConnectionService _connectionService;

        private readonly IUserAccountService _userAccountService;

        private readonly IContestRequestMapCachingService _contestRequestMapCachingService;
        private readonly IExtendedMapCachingService _extendedMapCachingService;
        private readonly IFriendsCachingService _friendsCachingService;
        private readonly IInventoryBoostersCachingService _inventoryBoostersCachingService;
        private readonly IInventoryPacksCachingService _inventoryPacksCachingService;
        private readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private readonly IScheduledCombinationsCachingService _scheduledCombinationsCachingService;
        private readonly IMatchesCachingService _matchesCachingService;
        private readonly ICompetitionsCachingService _competitionsCachingService;
        private readonly IQuickTrainingCachingService _quickTrainingCachingService;
        /// <summary>
        /// Must be loaded before the new-release check, because that check reads FeaturesLoaded and
        /// FeatureEnabled from this service.
        /// </summary>
        private readonly IFeatureCachingService _featureCachingService;

        /// <summary>
        /// Receives metric values during startup; every call to it sits in a try block that reports
        /// failures and lets startup continue.
        /// </summary>
        private readonly ITriggerServiceManager _triggerServiceManager;

        /// <summary>
        /// Supplies CurrentProfile.UserId for the user info request and UserRegisterModel for the
        /// inactivity re-login.
        /// </summary>
        private readonly UserProfileService _userProfileService;

        /// <summary>
        /// Set only by SetInitializationParameters and copied into the result on success. If
        /// nothing set it, the result carries null parameters.
        /// </summary>
        private ApplicationInitializationParameters initializationParameters;
        /// <summary>
        /// Assigned only when the sequence reaches its end. A failed run leaves whatever value an
        /// earlier successful run stored.
        /// </summary>
        public ApplicationInitializationResult InitializationResult { get; set; }
        /// <summary>
        /// Name of the stage currently running. It is overwritten before each stage and appended to
        /// the exception sent to telemetry, so a failure report shows how far startup got.
        /// </summary>
        private string step;

        /// <summary>
        /// Stores every dependency and registers the connection service. That registration happens
        /// once, at construction, before any InitializeAsync call reads
        /// IsInternetConnectionAvailable.
        /// </summary>
        public ApplicationInitializationService(IUserService userService,
            ConnectionService connectionService,
            CloudSettings cloudSettings,
            IContestRequestMapCachingService contestRequestMapCachingService,
            IExtendedMapCachingService extendedMapCachingService,
            IFriendsCachingService friendsCachingService,
            IInventoryBoostersCachingService inventoryBoostersCachingService,
            IInventoryPacksCachingService inventoryPacksCachingService,
            IInventoryPersonsCachingService inventoryPersonsCachingService,
            IScheduledCombinationsCachingService scheduledCombinationsCachingService,
            IMatchesCachingService matchesCachingService,
            ICompetitionsCachingService competitionsCachingService,
            IQuickTrainingCachingService quickTrainingCachingService,
            IFeatureCachingService featureCachingService,
            ITriggerServiceManager triggerServiceManager,
            ITelemetryService telemetryService,
            IUserAccountService userAccountService,
            UserProfileService userProfileService
            )
        {

            _cloudSettings = cloudSettings;
            _userAccountService = userAccountService;
            _userService = userService;

            _telemetryService = telemetryService;
            _connectionService = connectionService;
            _contestRequestMapCachingService = contestRequestMapCachingService;
            _extendedMapCachingService = extendedMapCachingService;
            _friendsCachingService = friendsCachingService;
            _inventoryBoostersCachingService = inventoryBoostersCachingService;
            _inventoryPacksCachingService = inventoryPacksCachingService;
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _scheduledCombinationsCachingService = scheduledCombinationsCachingService;
            _matchesCachingService = matchesCachingService;
            _competitionsCachingService = competitionsCachingService;
            _quickTrainingCachingService = quickTrainingCachingService;
            _featureCachingService = featureCachingService;
            _triggerServiceManager = triggerServiceManager;

            _userProfileService = userProfileService;
            // Registered here, ahead of the connectivity polling in InitializeAsync.
            _connectionService.Register();

        }

        /// <summary>
        /// Stages run strictly one after another, except the grouped WhenAll calls. Later stages
        /// depend on earlier ones: feature flags gate the release check, and Settings.UserInfo must
        /// exist before the division-level trigger reads it. Returns the result on success and null
        /// after a non-network failure.
        /// </summary>
        public async Task<ApplicationInitializationResult> InitializeAsync(bool? resetCachedData = null)
        {
            try
            {
                step = "STARTED";
                // With no connection, this loop polls once a second and has no timeout, so startup
                // stays on the splash screen until connectivity returns.
                if (!_connectionService.IsInternetConnectionAvailable)
                {
                    while (!_connectionService.IsInternetConnectionAvailable)
                    {
                        await Task.Delay(1000);
                    }
                }

                step = "ResetCachedDataAsync()";
                // Only an explicit true clears the caches. Null (the default) and false both skip
                // the reset, and the retry after a network error passes no argument, so caches are
                // never cleared twice in one startup.
                if (resetCachedData.HasValue && resetCachedData.Value)
                {
                    await ResetCachedDataAsync();
                }

                step = " _featureCachingService.LoadFeatures()";
                await _featureCachingService.LoadFeatures();

                step = "_cloudSettings.Init()";
                await _cloudSettings.Init();

                step = "await CheckForNewReleaseAsync()";

                // Both conditions must hold. If the feature load produced no data, the release
                // check is skipped even when the flag would otherwise be enabled.
                if (_featureCachingService.FeaturesLoaded() && _featureCachingService.FeatureEnabled(FeatureType.CheckForNewRelease))
                {
                    await CheckForNewReleaseAsync();
                }

                step = "await CheckPhoneMemory()";


                // Waits here until the phone-memory prompt no longer awaits user action.
                await CheckPhoneMemory();


                // These metric updates have their own try block, so a failure is reported to
                // telemetry and startup continues with the next stage.
                try
                {
                    step = "_triggerServiceManager.UpdateTrigger<InstallDateTrigger>()";
                    await _triggerServiceManager.UpdateTrigger<InstallDateTrigger>(DateTime.Now);
                    step = "_triggerServiceManager.UpdateTrigger<TotalPlaytimeTrigger>()";
                    await _triggerServiceManager.UpdateTrigger<TotalPlaytimeTrigger>(0);
                    step = "_triggerServiceManager.UpdateTrigger<ReshowRatingTrigger>()";
                    await _triggerServiceManager.UpdateTrigger<ReshowRatingTrigger>(0);
                }
                catch (Exception e)
                {
                    _telemetryService.TrackException(e);
                    // The second exception carries only the stage name, which telemetry then
                    // groups beside the real error.
                    _telemetryService.TrackException(new Exception(step ?? ""));
                }

                //header
                step = "headerTasks()";
                // The two header view models and the common settings cache start together and are
                // awaited as one. If any of them faults, the awaited WhenAll throws into the outer
                // catch.
                await Task.WhenAll(new List<Task>()
                {
                    (PrismApplicationBase.Current.Container.Resolve(typeof(CollectiblesViewModel)) as CollectiblesViewModel).Init(),
                    (PrismApplicationBase.Current.Container.Resolve(typeof(HeaderViewModel))  as HeaderViewModel).Init(),
                    InitializeCommonSettingsCache()
                });
                // IncrementProgress passes its value straight through. Across this method it sends
                // 20, 20, 30, 40, 50, 60, 70, 80, 90 and 100, so the values act as absolute
                // percentages rather than increments.
                await IncrementProgress(20);

                
                step = "PreLoadImages()";
                await PreLoadImages();
                await IncrementProgress(20);

                step = "_userProfileService.LoadProfile()";
                // Settings.UserInfo is set here from the current profile's UserId. The
                // LeaguePromotedTrigger update below reads DivisionLevel from it, so this call
                // must stay ahead of that one.
                Settings.UserInfo = await _userService.GetInfo(_userProfileService.CurrentProfile.UserId);
                _telemetryService.TrackEvent("app_open");
                await IncrementProgress(30);

                step = "CheckInactivity()";
                // May log the user in again when the stored last-activity time is too old. It
                // catches its own exceptions.
                await CheckInactivity();

                try
                {
                    step = "_triggerServiceManager.UpdateTrigger<LeaguePromotedTrigger>()";
                    // The division level is cast to int for the trigger. A failure here, including
                    // a missing UserInfo, is reported and skipped.
                    await _triggerServiceManager.UpdateTrigger<LeaguePromotedTrigger>((int)Settings.UserInfo.DivisionLevel);
                }
                catch (Exception e)
                {
                    _telemetryService.TrackException(e);
                    _telemetryService.TrackException(new Exception(step ?? ""));
                }

                step = "InitializeInventoryCache()";
                // Each inventory-related cache reports its own failure internally, so this stage
                // does not reach the outer catch.
                await InitializeInventoryCache();

                await IncrementProgress(40);


                step = "InitializeContestRequestMapsCache()";
                await InitializeContestRequestMapsCache();


                // `step` is not updated before this call and keeps the previous stage name. The
                // method handles its own exceptions.
                await InitializeSchedulesMatchesCache();
                await IncrementProgress(50);

                step = "contestsViewModel.Init()";
                // These view models are resolved and initialized one at a time, and each Init
                // finishes before the next begins. Progress moves 60, 70, 80 and 90 as each
                // completes.
                var contestsViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(ContestsViewModel)) as ContestsViewModel;
                await contestsViewModel.Init();
                await IncrementProgress(60);


                step = "newContestsViewModel.Init()";
                var newContestsViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(NewContestsViewModel)) as NewContestsViewModel;
                await newContestsViewModel.Init();
                await IncrementProgress(70);

                step = "mainViewModel.Init()";
                var mainViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(MainViewModel)) as MainViewModel;
                await mainViewModel.Init();
                await IncrementProgress(80);

                step = "inventoryViewModel.Init()";
                var inventoryViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(InventoryViewModel)) as InventoryViewModel;
                await inventoryViewModel.Init();
                await IncrementProgress(90);


                step = "shopViewModel()";
                var shopViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(ShopViewModel)) as ShopViewModel;
                // Subscribe is called before SetShopInit is sent. Keep that order if the view
                // model listens for this message.
                shopViewModel.Subscribe();
                MessagingCenter.Send<Object>(this, MessagingEvents.SetShopInit);
                
                await IncrementProgress(100);

                step = "syncService.StartSync()";
                var syncService = PrismApplicationBase.Current.Container.Resolve(typeof(ISyncService)) as ISyncService;
                // StartSync is called without awaiting, so initialization carries on and completes
                // without waiting for any sync work.
                syncService.StartSync();

                step = "IFacebookEventTrack.TrackEvent()";
                _telemetryService.TrackFacebookEvent("bmt_app_load");

                // Xamarin.Forms keeps Application.Properties between launches. This key therefore
                // lets the first-load event fire once per install, until the stored properties are
                // cleared.
                if (!Application.Current.Properties.ContainsKey("FirstAppLoadKey"))
                {
                    _telemetryService.TrackFacebookEvent("bmt_first_app_load");
                    Application.Current.Properties["FirstAppLoadKey"] = true;
                }

                step = "InitializationResult";
                // Built only on the success path. It includes the navigation parameters set
                // earlier, or null when none were set.
                InitializationResult = new ApplicationInitializationResult() { Initialized = true, InitializationParameters = initializationParameters };

                step = "END";
                return InitializationResult;
            }
            catch (Exception e)
            {
                // Only these two exception types count as connectivity failures. After the wait,
                // the whole sequence restarts from "STARTED": prompts and trigger updates run
                // again and progress is sent again from 20.
                if (e is HttpRequestException || e is SocketException)
                {
                    while (!_connectionService.IsInternetConnectionAvailable)
                    {
                        await Task.Delay(1000);
                    }
                    // Called with no argument, so resetCachedData is null on the retry and the
                    // caches are not cleared again.
                    return await InitializeAsync();
                }
                else
                {
                    // Other failures produce two telemetry entries: the exception, then one naming
                    // `step` (for example " InitializeAsync() step : PreLoadImages()").
                    _telemetryService.TrackException(e);
                    _telemetryService.TrackException(new Exception(" InitializeAsync() step : " + step));

                    MessagingCenter.Send<Object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                    // Callers receive null here and must check for it before reading Initialized
                    // or InitializationParameters.
                    return null;
                }
            }
        }

        /// <summary>
        /// Compares the stored last-activity UTC time with now. If more whole days have passed than
        /// MaxInactivityDays, it logs in again with the profile's register model. TimeSpan.Days
        /// truncates: with a limit of 7, a gap of 7 days 23 hours gives Days = 7, which is not
        /// above 7, while 8 days triggers the login. The stored time is then set to now, including
        /// on the first run when no value exists yet.
        /// </summary>
        private async Task CheckInactivity()
        {
            try
            {
                if (Application.Current.Properties.ContainsKey(Constants.LastActiviyDate))
                {
                    // The stored value is unboxed as DateTime. Any other stored type throws, and
                    // the catch below then skips the timestamp update too.
                    DateTime activityTime = (DateTime)Application.Current.Properties[Constants.LastActiviyDate];
                    var currentTime = DateTime.UtcNow;
                    var timeDifference = currentTime - activityTime;
                    if (timeDifference.Days > App.CloudSettings.Settings.MaxInactivityDays)
                    {
                        await _userAccountService.LoginSocial(_userProfileService.UserRegisterModel);
                    }
                }

                // Runs whether or not a login happened, so the next launch measures inactivity
                // from this launch.
                Application.Current.Properties[Constants.LastActiviyDate] = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                // Failures from the cast or the re-login are only reported; startup continues as
                // if the check passed.
                _telemetryService.TrackException(e);
            }

        }

        

        /// <summary>
        /// Hands the stored navigation type and value to MainViewModel to open notification
        /// content. The parameters object must not be null, because its properties are read
        /// directly.
        /// </summary>
        public async Task InitializeFromParameters(ApplicationInitializationParameters parameters)
        {
            var mainViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(MainViewModel)) as MainViewModel;
            await mainViewModel.NavigateNotificationContent(parameters.NavigationParameterType, parameters.NavigationParameterValue);
        }

        /// <summary>
        /// Replaces any parameters set earlier. InitializeAsync copies them into its result when it
        /// succeeds.
        /// </summary>
        public void SetInitializationParameters(string paramType, string paramValue)
        {
            var p = new ApplicationInitializationParameters() { NavigationParameterType = paramType, NavigationParameterValue = paramValue };
            this.initializationParameters = p;
        }

        /// <summary>
        /// Starts the release check, then polls every 500 ms while the view model reports it is
        /// awaiting user action. There is no timeout, so startup stays here until that flag clears.
        /// </summary>
        private async Task CheckForNewReleaseAsync()
        {
            var viewModel = PrismApplicationBase.Current.Container.Resolve(typeof(NewReleaseViewModel)) as NewReleaseViewModel;
            await viewModel.CheckForNewReleaseAsync();
            while (viewModel.AwaitingUserAction)
            {
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// The memory check is called without awaiting. The 500 ms polling loop that follows is
        /// what makes startup wait for the user's response.
        /// </summary>
        private async Task CheckPhoneMemory()
        {
            var viewModel = PrismApplicationBase.Current.Container.Resolve(typeof(PhoneMemoryViewModel)) as PhoneMemoryViewModel;
            viewModel.CheckForPhoneMemory();
            while (viewModel.AwaitingUserAction)
            {
                await Task.Delay(500);
            }
        }

        /// <summary>
        /// Chooses the purchase service by provider type: ProviderTypeId 5 resolves
        /// BazaarInAppPurchaseService, and any other value resolves InAppPurchaseService. It then
        /// consumes each purchase whose state is NoYetConsumed. A null or empty purchase list does
        /// nothing. An exception is reported and ends the loop, leaving the remaining purchases
        /// unconsumed.
        /// </summary>
        private async Task CheckPurchasesAsync()
        {
            try
            {
                IInAppPurchaseService purchaseService;
                if (App.ConfigurationSettings.BeatMyTeamService.ProviderTypeId == 5)
                {
                    purchaseService = PrismApplicationBase.Current.Container.Resolve(typeof(BazaarInAppPurchaseService)) as IInAppPurchaseService;
                }
                else
                {
                    purchaseService = PrismApplicationBase.Current.Container.Resolve(typeof(InAppPurchaseService)) as IInAppPurchaseService;

                }

                var purchases = await purchaseService.GetPurchasesAsync();
                if (purchases != null && purchases.Any())
                {
                    foreach (var purchase in purchases)
                    {
                        if (purchase.ConsumptionState == ConsumptionState.NoYetConsumed)
                        {
                            await purchaseService.ConsumePurchaseAsync(purchase);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        /// <summary>
        /// Sends the value on SplashLoading, then pauses 300 ms. InitializeAsync calls it ten
        /// times, so a successful run spends about 3 seconds in these pauses.
        /// </summary>
        private async Task IncrementProgress(int progress)
        {
            MessagingCenter.Send<object, int>(this, MessagingEvents.SplashLoading, progress);
            await Task.Delay(300);
        }

        /// <summary>
        /// Six independent try blocks run in order: ads, competitions, persons, boosters, packs,
        /// friends. A failure in one is reported with its cacheStep name and does not stop the
        /// next. cacheStep is local and separate from the `step` field, so the outer stage name
        /// stays "InitializeInventoryCache()".
        /// </summary>
        private async Task InitializeInventoryCache()
        {

            string cacheStep = "Started";
            try
            {
                cacheStep = "ads.InitializeAsync()";
                var advertsingViewModel = PrismApplicationBase.Current.Container.Resolve(typeof(AdsViewModel)) as AdsViewModel;
                await advertsingViewModel.InitializeAsync();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }

            try
            {
                cacheStep = "_competitionsCachingService.Init()";
                await _competitionsCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }
            try
            {
            cacheStep = "_inventoryPersonsCachingService.Init()";
            await _inventoryPersonsCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }
            try
            { 
            cacheStep = "_inventoryBoostersCachingService.Init()";
            await _inventoryBoostersCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }

            try
            {
                cacheStep = "_inventoryPacksCachingService.Init()";
                await _inventoryPacksCachingService.Init();
            }

            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }
            try
            {
                cacheStep = "_friendsCachingService.Init()";
                await _friendsCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                _telemetryService.TrackException(new Exception("InitializeInventoryCache => step : " + cacheStep));

            }
        }

        /// <summary>
        /// Has no try block, unlike the other cache initializers. A failure here faults the header
        /// WhenAll and reaches InitializeAsync's outer catch.
        /// </summary>
        private async Task InitializeCommonSettingsCache()
        {
            var commonSettingsCachingService = PrismApplicationBase.Current.Container.Resolve(typeof(ICommonSettingsCachingService)) as ICommonSettingsCachingService;
            await commonSettingsCachingService.Init();
        }

        /// <summary>
        /// Failures are reported and swallowed, so startup continues without this cache.
        /// </summary>
        private async Task InitializeContestRequestMapsCache()
        {
            try
            {
                await _contestRequestMapCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        

        /// <summary>
        /// Failures are reported and swallowed, like the contest request map cache.
        /// </summary>
        private async Task InitializeSchedulesMatchesCache()
        {
            try
            {
                await _scheduledCombinationsCachingService.Init();
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        /// <summary>
        /// Starts every preload at once and awaits them together. Each name must match a compiled
        /// image resource. If any preload faults, the awaited WhenAll throws into InitializeAsync's
        /// outer catch, which ends startup with the error modal unless the exception is a network
        /// one.
        /// </summary>
        private async Task PreLoadImages()
        {
            await Task.WhenAll(new List<Task>()
            {
                //MAIN
                ImageService.Instance.LoadCompiledResource("main_top_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_username_bg").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_settings_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("icon_settings").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_button_missions_left_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_missions_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_freepack_right_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_freepack_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_card_battle_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_fuse_cards_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_badge_bg").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_button_join01_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join02_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join03_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join04_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join05_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join06_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join07_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_button_join08_bg").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_pack_arrow_right_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("main_pack_arrow_left_bg").PreloadAsync(),

                //NEW MAIN

                ImageService.Instance.LoadCompiledResource("menu01_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("menu02_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("menu03_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("menu04_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("menu05_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("menu_bg").PreloadAsync(),

                //CONTESTS

                // CONTESTS ALL 
                ImageService.Instance.LoadCompiledResource("contest_upper_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contest_upper_left_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contest_lower_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contest_button_blue_bg").PreloadAsync(),

                //CONTESTS NEW 
                ImageService.Instance.LoadCompiledResource("contests_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contests_tabbar_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contests_header_bg").PreloadAsync(),

                //TABS
                ImageService.Instance.LoadCompiledResource("tab_active_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("tab_bg").PreloadAsync(),

                //JOIN NEW CONTESTS
                ImageService.Instance.LoadCompiledResource("join_contests_tabbar_bg").PreloadAsync(),

                //SHOP

                ImageService.Instance.LoadCompiledResource("shop_banner_bg").PreloadAsync(),

                //INVENTORY
                ImageService.Instance.LoadCompiledResource("separator_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("inventory_header_left_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("inventory_header_right_bg").PreloadAsync(),


                //BAR ITEMS
                ImageService.Instance.LoadCompiledResource("person").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("person").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("common_person_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("person_new_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("person_blue_progbar_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("person_progbar_green_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("icon_green_arrow").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("playercardBG").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("headerLeft").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("headerRight").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("playercardBG_Bottom").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contest_button_blue_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("bg2").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("tabsBase").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("topHeaderMid").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("topHeaderRight").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("bg1").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("foundMid").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("sortingLeft").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("sortingRight").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("searchLeft").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("searchRight").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_mid_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonBuyLeft").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("autoselect_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonBuyRight").PreloadAsync(),

                //CONTEST TABS
                ImageService.Instance.LoadCompiledResource("tabLeft").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonLog").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonNews").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("tabRightest").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("tabRight").PreloadAsync(),

                //STORE BACKGROUNDS
                ImageService.Instance.LoadCompiledResource("booster_purple_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("booster_blue_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("booster_green_bg").PreloadAsync(),

                //NEW SERVER RESOURCES

                ImageService.Instance.LoadCompiledResource("placeholder2Coach").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder2LeagueBronze").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder2LeagueSilver").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder2LeagueGold").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1LeagueBronze").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1LeagueSilver").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1LeagueGold").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1Coach").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder2Booster").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1Player").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder2Player").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("placeholder1Booster").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("selectedCard_backgr").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("day_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("day_active_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("day_active_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonNext").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("contest_mathes_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buttonInfo").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("coinpack_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("diamondpack_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("booster_green_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("rare_person_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("top_person_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("legend_person_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("epic_person_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("person_upgrade_bar_upgradable_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("pack_timer_left_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("pack_timer_right_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("pack_bottom_bar_bg").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_bottom_bg").PreloadAsync(),

                ImageService.Instance.LoadCompiledResource("main_bottom_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("buypack_button").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("autoselect_bg").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("googleplaylogin").PreloadAsync(),
                ImageService.Instance.LoadCompiledResource("settings_googleplay").PreloadAsync(),
                //NEW SERVER END



            });
        }

        /// <summary>
        /// Starts ClearAll on nine caches at once and waits for all of them. The competitions cache
        /// and the feature cache are not cleared here. InitializeAsync calls this only when
        /// resetCachedData is true, and it is public, so other code can call it as well.
        /// </summary>
        public async Task ResetCachedDataAsync()
        {
            var task_1 = _contestRequestMapCachingService.ClearAll();
            var task_2 = _extendedMapCachingService.ClearAll();
            var task_4 = _friendsCachingService.ClearAll();
            var task_5 = _inventoryBoostersCachingService.ClearAll();
            var task_6 = _inventoryPacksCachingService.ClearAll();
            var task_7 = _inventoryPersonsCachingService.ClearAll();
            var task_9 = _quickTrainingCachingService.ClearAll();
            var task_10 = _matchesCachingService.ClearAll();
            var task_11 = _scheduledCombinationsCachingService.ClearAll();

            // WhenAll waits for every clear to finish. If any of them faults, the await then
            // rethrows one of those exceptions to the caller.
            await Task.WhenAll(new List<Task>
            {
                task_1, task_2, task_4, task_5, task_6, task_7, task_9, task_10, task_11
            });
        }
    }
}
