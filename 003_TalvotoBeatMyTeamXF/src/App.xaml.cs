/*
 * Boots the Prism/Xamarin.Forms application and chooses its first page. OnInitialized sets
 * experimental flags, loads the XAML and configures AdMob from ConfigurationSettings, then queues
 * CurrentPage on the main thread. CurrentPage persists default settings when none exist, picks
 * Login or MainPage depending on whether a stored profile exists, sets the culture to match and
 * finally reports the app start to telemetry. ConfigurationSettings is lazily read from an
 * embedded JSON resource and cached in a static field. LocalSettings and the user profile service
 * are also created lazily. ConfigureViewModelLocator binds each view type to a view model resolved
 * from the container.
 */
using Talvoto.BeatMyTeam.XF.AppSettings;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Talvoto.BeatMyTeam.XF.Views.FTUE;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using MarcTron.Plugin;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Prism;
using Prism.DryIoc;
using Prism.Ioc;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF
{
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Holds the result of LoadConfigurationSettings; a null result is stored as null, so each
        /// later read of ConfigurationSettings tries the load again.
        /// </summary>
        private static ConfigurationSettings _configurationSettings;
        private static LocalSettings _localSettings;
        private UserProfileService _userProfileService;

        public static bool IsInForeground { get; set; }

        public static bool IsApplicationRunning { get; set; }

        private UserProfileService UserProfileService
        {
            get { return _userProfileService ?? (_userProfileService = new UserProfileService()); }
        }

        public static ConfigurationSettings ConfigurationSettings
        {
            // Callers such as OnInitialized and OnStart dereference the result directly, so they
            // depend on the embedded resource being found.
            get { return _configurationSettings ?? (_configurationSettings = LoadConfigurationSettings()); }
        }

        public static LocalSettings LocalSettings
        {
            get { return _localSettings ?? (_localSettings = new LocalSettings()); }
        }

        public static CloudSettings CloudSettings
        {
            // Resolved from the Prism container on every access rather than cached here, so its
            // lifetime follows its container registration.
            get { return Current.Container.Resolve<CloudSettings>(); }
        }

        public App() : this(null)
        {
        }

        public App(IPlatformInitializer initializer) : base(initializer)
        {
        }

        protected override void OnInitialized()
        {
            // Set before InitializeComponent so that XAML using these controls is loaded with the
            // flags already in place.
            Device.SetFlags(new string[]
            {
                "CollectionView_Experimental",
                "IndicatorView_Experimental",
                "Expander_Experimental",
                "Shapes_Experimental",
                "Brush_Experimental"
            });

            InitializeComponent();

            CrossMTAdmob.Current.UserPersonalizedAds = true;
            CrossMTAdmob.Current.ComplyWithFamilyPolicies = true;
            CrossMTAdmob.Current.UseRestrictedDataProcessing = true;
            CrossMTAdmob.Current.AdsId = ConfigurationSettings.AdMob.DefaultAdUnitId;
            CrossMTAdmob.Current.TestDevices = new List<string>() { "YOUR_TEST_DEVICE_ID" };

            // Queued rather than awaited, so OnInitialized returns before any MainPage is
            // assigned.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await CurrentPage();
            });
        }

        /// <summary>
        /// A null or empty culture is ignored and the current culture stays. An unknown name makes
        /// the CultureInfo constructor throw after SetLanguage has already run.
        /// </summary>
        public static void SetCulture(string culture)
        {
            if (!string.IsNullOrEmpty(culture))
            {
                DependencyService.Get<ILanguageService>().SetLanguage(culture);

                CultureInfo cultureInfo = new CultureInfo(culture);
                Thread.CurrentThread.CurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentUICulture = cultureInfo;
                // Also sets the default for threads created later, not only the calling thread.
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            }
        }

        private async Task CurrentPage()
        {
            // A failure here is reported and falls back to the login page when no page was set,
            // then startup goes on to telemetry with the culture and settings set before the throw.
            try
            {
                // Runs first so a fresh install has default settings saved before any page is
                // chosen.
                await SetSettings(UserProfileService.CurrentSettings);

                // No stored profile means the configured default culture and the login page.
                if (UserProfileService.CurrentProfile == null)
                {
                    SetCulture(ConfigurationSettings.BeatMyTeamService.DefaultCulture);
                    Current.MainPage = new Views.Login();
                }
                else
                {
                    SetCulture(UserProfileService.CurrentProfile.Culture);

                    // The page is constructed before the 150 ms pause and assigned only after it.
                    Views.MainPage mainPage = new Views.MainPage();
                    await Task.Delay(150);
                    Current.MainPage = mainPage;

                    // Sent after MainPage is assigned, so subscribers run with the main page
                    // already in place.
                    MessagingCenter.Send<object>(Application.Current, MessagingEvents.UserLogin);
                }

                // Written only when absent, so after the first launch the key stays true.
                if (!Application.Current.Properties.ContainsKey("FirstAppOpenKey"))
                {
                    Application.Current.Properties["FirstAppOpenKey"] = true;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);

                // A page assigned before the throw is kept, for example MainPage when only the
                // UserLogin message failed.
                if (Current.MainPage == null)
                {
                    Current.MainPage = new Views.Login();
                }
            }

            // Sits outside the try, so a failure here is not caught by the handler above.
            await (Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackAppStart();
        }

        private async Task SetSettings(UserSettingsModel userSettings)
        {
            // Only a missing settings object triggers a save; existing settings are left as they
            // are.
            if (userSettings == null)
            {
                await UserProfileService.SaveSettings(true, true, FTUESteps.New);
            }
        }

        private static ConfigurationSettings LoadConfigurationSettings()
        {
            // Concatenates to "Talvoto.BeatMyTeam.XF.appsettings.json", which must match the
            // embedded resource's logical name exactly.
            string resourceName = string.Concat("Talvoto.BeatMyTeam.XF", ".appsettings.json");
            Stream stream = typeof(App).GetTypeInfo().Assembly?.GetManifestResourceStream(resourceName);

            // A missing resource yields null instead of an exception.
            if (stream == null)
            {
                return null;
            }

            // Disposing the reader also disposes the resource stream.
            using (StreamReader reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<ConfigurationSettings>(reader.ReadToEnd());
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            // Starts App Center with Analytics and Crashes using the key from the embedded
            // configuration.
            AppCenter.Start(ConfigurationSettings.AppCenter.ApiKey, typeof(Analytics), typeof(Crashes));

            IsInForeground = true;
            IsApplicationRunning = true;
        }

        protected override void ConfigureViewModelLocator()
        {
            base.ConfigureViewModelLocator();

            // Each entry is a factory, so a view model is resolved from the container whenever its
            // view is created. Views.Missions and DailyMissions both map to MissionsViewModel.
            ViewModelLocationProvider.Register<Main>(() => Container.Resolve<MainViewModel>());
            ViewModelLocationProvider.Register<Views.Missions>(() => Container.Resolve<MissionsViewModel>());
            ViewModelLocationProvider.Register<Inventory>(() => Container.Resolve<InventoryViewModel>());
            ViewModelLocationProvider.Register<DailyMissions>(() => Container.Resolve<MissionsViewModel>());
            ViewModelLocationProvider.Register<NewContests>(() => Container.Resolve<NewContestsViewModel>());
            ViewModelLocationProvider.Register<Contests>(() => Container.Resolve<ContestsViewModel>());
            ViewModelLocationProvider.Register<Header>(() => Container.Resolve<HeaderViewModel>());
            ViewModelLocationProvider.Register<Shop>(() => Container.Resolve<ShopViewModel>());
            ViewModelLocationProvider.Register<DeckTraining>(() => Container.Resolve<DeckViewModel>());
            ViewModelLocationProvider.Register<SpecialOffers>(() => Container.Resolve<SpecialOffersViewModel>());
            ViewModelLocationProvider.Register<LoginQuestion>(() => Container.Resolve<LoginQuestionViewModel>());
            ViewModelLocationProvider.Register<ExitPopup>(() => Container.Resolve<ExitPopupViewModel>());
            ViewModelLocationProvider.Register<GuideFlow>(() => Container.Resolve<GuideFlowViewModel>());
            ViewModelLocationProvider.Register<PhoneMemoryView>(() => Container.Resolve<PhoneMemoryViewModel>());
        }
    }
}
