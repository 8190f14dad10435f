/*
 * Hosts the web-based fusion card game inside a WebView and ties its lifetime to the app's
 * navigation and messaging. The constructor flags the navigation service as running a web game,
 * queues LoadGame on the main thread and listens for a close message. LoadGame points the WebView
 * at a login URL carrying the current user's id and token, which redirects to the fusion page. The
 * Navigating handler watches for two inventory URLs that end the game, and every close path goes
 * through ClosePage, which undoes the setup and refreshes inventory caches.
 */
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FusionCardWebView : ContentView
    {
        /// <summary>
        /// Set at the end of the constructor and read later by LoadGame and the Navigating handler
        /// to build and compare URLs.
        /// </summary>
        private ServiceConfiguration _serviceConfiguration { get; }

        public FusionCardWebView()
        {
            // The logo is chosen before the view is built; ClosePage later clears it by sending an
            // empty string.
            MessagingCenter.Send<object, string>(this, MessagingEvents.SetLoadingLogo, "main_fuse_cards");
            InitializeComponent();
            ((PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService)).IsWebGame = true;

            // LoadGame reads _serviceConfiguration, which is assigned only after this call, so it
            // relies on the posted callback running after the constructor returns.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LoadGame();
            });

            // ClosePage removes this subscription, so a later CloseCardBattle message does not
            // close the page a second time.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.CloseCardBattle, async (s) =>
            {
                await ClosePage();
            });

            _serviceConfiguration = PrismApplicationBase.Current.Container.Resolve(typeof(ServiceConfiguration)) as ServiceConfiguration;
        }

        /// <summary>
        /// navigateToPackInventory is true only when the game navigates to the packs inventory URL.
        /// </summary>
        private async Task ClosePage(bool navigateToPackInventory = false)
        {
            MessagingCenter.Send<object, string>(this, MessagingEvents.SetLoadingLogo, "");
            await webView.FadeTo(0, 250);
            MessagingCenter.Send<object>(this, "AllowPortrait");
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.CloseCardBattle);
            var BMTNavigationService = PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            BMTNavigationService.IsWebGame = false;
            // The path navigation below runs after this back navigation, so the packs inventory is
            // opened only once the game page has been left.
            await BMTNavigationService.BackNavigate();

            if (navigateToPackInventory)
            {
                var pathNavigationService = PrismApplicationBase.Current.Container.Resolve(typeof(PathNavigationService)) as PathNavigationService;
                pathNavigationService.Navigate("user/playerinventory#packs");
            }

            var personCacheService = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
            var packCacheService = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPacksCachingService)) as IInventoryPacksCachingService;
            // Both caches refresh at the same time, and the method continues only after both tasks
            // finish.
            await Task.WhenAll(new List<Task>
            {
                personCacheService.Refresh(),
                packCacheService.Refresh()
            });

            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
            MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);

            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        private async Task LoadGame()
        {
            try
            {
                var userProfileService = PrismApplicationBase.Current.Container.Resolve(typeof(UserProfileService)) as UserProfileService;
                var user = userProfileService.CurrentProfile;
                // CardGameUrl is used as a format string whose {0} receives the login path; after
                // logging in, redirecturl sends the game to its fusion page.
                var source = string.Format(_serviceConfiguration.CardGameUrl, $"loginuser?id={user.ApplicationUserId}&token={user.AppToken}&redirecturl=../CardGame/Index/fusion");
                webView.Source = source;
            }
            catch (Exception ex)
            {
                // A missing profile or configuration ends up here, so the failure is recorded and
                // the game closes instead of showing a blank view.
                var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                telemetryService.TrackException(ex);

                await ClosePage();
            }
        }

        private async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Only exact URL matches close the game; any other URL, including these with extra
            // query text, is reported as loading.
            if (e.Url == $"{_serviceConfiguration.WebAppUrl}/User/PlayerInventory#players")
            {
                MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Closed);
                await ClosePage();
            }
            else if (e.Url == $"{_serviceConfiguration.WebAppUrl}/User/PlayerInventory#packs")
            {
                MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Closed);
                await ClosePage(true);
            }
            else
            {
                MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Loading);
            }
        }

        private void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Runs after each completed navigation, fading the view back in from the zero opacity
            // left by an earlier close.
            webView.FadeTo(1, 250);
            MessagingCenter.Send<object>(this, "AllowLandscape");
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Loaded);
        }
    }
}
