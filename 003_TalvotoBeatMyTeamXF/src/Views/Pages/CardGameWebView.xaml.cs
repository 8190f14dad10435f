/*
 * Hosts a web card game: construction sets the navigation service's IsWebGame flag and queues
 * loading a game URL built from the current profile's user id and token. Navigation events send
 * page-state messages. Reaching the web app's home index, a CloseCardBattle message or a load
 * failure all run ClosePage. ClosePage fades the view out, clears the flag, navigates back,
 * refreshes the person and booster caches and then broadcasts refresh messages.
 */
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Pages
{
    public partial class CardGameWebView : ContentView
    {
        private ServiceConfiguration _serviceConfiguration { get; }
        public CardGameWebView()
        {
            MessagingCenter.Send<object, string>(this, MessagingEvents.SetLoadingLogo, "main_card_battle");
            InitializeComponent();
            ((PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService)).IsWebGame = true;
            // Posted rather than awaited. LoadGame reads _serviceConfiguration, which is assigned
            // at the end of this constructor.
            Device.BeginInvokeOnMainThread(async () => await LoadGame());

            MessagingCenter.Subscribe<object>(this, MessagingEvents.CloseCardBattle, async s =>
            {
                await ClosePage();
            });
            _serviceConfiguration = PrismApplicationBase.Current.Container.Resolve(typeof(ServiceConfiguration)) as ServiceConfiguration;
        }

        private async Task ClosePage()
        {
            // The fade finishes before the orientation and navigation changes run.
            await webView.FadeTo(0, 250);
            MessagingCenter.Send<object, string>(this, MessagingEvents.SetLoadingLogo, "");
            MessagingCenter.Send<object>(this, "AllowPortrait");
            // Removing the subscription stops later CloseCardBattle messages from reaching this
            // instance once it has closed.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.CloseCardBattle);

            var navs = PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            // Reverses the flag set in the constructor before back navigation runs.
            navs.IsWebGame = false;
            await navs.BackNavigate(null);
            var personsRdy = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryPersonsCachingService)) as IInventoryPersonsCachingService;
            var boostersRdy = PrismApplicationBase.Current.Container.Resolve(typeof(IInventoryBoostersCachingService)) as IInventoryBoostersCachingService;
            // Both caches refresh concurrently, and the messages below are sent only after both
            // refreshes complete.
            await Task.WhenAll(new List<Task>() { personsRdy.Refresh(), boostersRdy.Refresh() });
            MessagingCenter.Send<object>(this, MessagingEvents.PersonsRefreshed);
            MessagingCenter.Send<object>(this, MessagingEvents.BoostersRefreshed);
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
            MessagingCenter.Send<object>(this, MessagingEvents.SetSpecialOffers);
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        private async Task LoadGame()
        {
            try
            {
                var userService = PrismApplicationBase.Current.Container.Resolve(typeof(UserProfileService)) as UserProfileService;
                UserInfoModel gameinfo = userService.CurrentProfile;
                // CardGameUrl is a format string whose placeholder takes this relative path. For
                // example, id 42 and token abc give
                // "loginuser?id=42&token=abc&redirecturl=../cardgame".
                var GameUrl = string.Format(_serviceConfiguration.CardGameUrl, "loginuser?id=" + gameinfo.ApplicationUserId + "&token=" + gameinfo.AppToken + "&redirecturl=../cardgame");
                webView.Source = GameUrl;
            }
            catch (Exception ex)
            {
                var telemetry = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                // Any failure while building the URL, such as a missing profile, is reported and
                // then closes the page.
                telemetry.TrackException(ex, null); await ClosePage();
            }
        }

        private async void webviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // An exact string match against the web app's home index marks the end of the game.
            // Any other URL is treated as the game still loading.
            if (e.Url == _serviceConfiguration.WebAppUrl + "/Home/Index")
            {
                MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Closed);
                await ClosePage();
            }
            else
                MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Loading);
        }

        private void webviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Not awaited, so the messages below are sent while the fade-in is still running.
            webView.FadeTo(1, 250);
            MessagingCenter.Send<object>(this, "AllowLandscape");
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            MessagingCenter.Send<object, PageStateType>(this, MessagingEvents.SetCardBattle, PageStateType.Loaded);
        }
    }
}
