/*
 * Drives view models the way their views do, by executing commands and posting MessagingCenter
 * messages, then checks their models and what UserProfileService stores. The competition test
 * builds its caching service on the fixture's Configuration. The guest login resolves its view
 * model from the Prism container of the running app, or of a new App if none is running. Tests
 * that write stored settings or sign-ins share the device store, so the sign-in test puts back
 * whatever it found.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// Rules of the login, the error overlay, the NFT claim and the favourite competition, through
    /// the view models, with the app's services talking to the game-server stand-in. Actions
    /// arrive as the views send them (commands, MessagingCenter).
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class ViewModelRulesTests2 : IClassFixture<PhoneFixture>
    {
        /// <summary>
        /// Supplies the Configuration the competition service is built with; the collection
        /// attribute shares one instance with the other classes in that collection.
        /// </summary>
        private readonly GameServerFixture _fixture;

        public ViewModelRulesTests2(GameServerFixture fixture) => _fixture = fixture;

        [Fact]
        public void NftClaim_OnlyZeroXAndFortyHexDigitsIsAValidWalletAddress()
        {
            // Only the address setter and IsValid are used here, so every service argument is
            // null.
            var collectibles = new CollectiblesViewModel(null, null, null, null, null, null);
            // Forty hex digits in mixed case, so the digits may be either case while the prefix
            // must be lowercase 0x.
            var hex40 = "0123456789abcdefABCDEF0123456789abcdef01";

            collectibles.ClaimWalletAddress = "0x" + hex40;
            Assert.True(collectibles.IsValid);

            // Each breaks one rule: an uppercase prefix, 39 digits, 41 digits, 40 characters
            // ending in g, 42 digits with no prefix, and null.
            foreach (var address in new[] { "0X" + hex40, "0x" + hex40.Substring(1), "0x" + hex40 + "0", "0x" + hex40.Substring(1) + "g", hex40 + "00", null })
            {
                collectibles.ClaimWalletAddress = address;
                // The address is the failure message, so a wrongly accepted value is named.
                Assert.False(collectibles.IsValid, address);
            }
        }

        [Fact]
        public async Task FavouriteCompetition_ChangeIsOfferedOnlyForAnotherFavouriteCompetition()
        {
            var competitions = new CompetitionsCachingService(new CompetitionService(_fixture.Configuration, new NetworkService()));
            // Init fills the cache before Get is read; the favourite with the lowest DisplayOrder
            // is taken as the current one.
            await competitions.Init();
            var current = competitions.Get().Where(c => c.InFavCompetitions).OrderBy(c => c.DisplayOrder).First();
            var change = new ChangeFavoriteCompetitionViewModel(null, null, null, competitions);
            // Subscribe lets the popup receive the message sent below, and the finally
            // unsubscribes it so later sends of the same message miss this instance.
            change.Subscribe();
            try
            {
                // As UserProfileViewModel opens the popup with the user's favourite.
                MessagingCenter.Send<object, long>(this, MessagingEvents.SetChangeFavoriteCompetition, current.Id);
                var list = change.Model.FavoriteCompetitionList;

                // The popup lists the same favourites in the same DisplayOrder order.
                Assert.Equal(competitions.Get().Where(c => c.InFavCompetitions).OrderBy(c => c.DisplayOrder).Select(c => c.Id), list.Select(c => c.Id));
                // With the current favourite preselected, there is nothing to change to.
                Assert.True(change.Model.IsChangeDisable);

                // Choosing another favourite enables the change, and choosing the current one
                // again disables it while leaving exactly one selected.
                list.First(c => c.Id != current.Id).SelectFavoriteCompetitionCommand.Execute();
                Assert.False(change.Model.IsChangeDisable);

                list.First(c => c.Id == current.Id).SelectFavoriteCompetitionCommand.Execute();
                Assert.True(change.Model.IsChangeDisable);
                Assert.Single(list, c => c.IsSelected);
            }
            finally { change.Unsubscribe(); }
        }

        [Fact]
        public async Task MainPage_ShowsTheMessagesAndLoadingTheScreensSend()
        {
            var profiles = new UserProfileService();
            // As the app's start does before the first page, when nothing is stored yet.
            if (profiles.CurrentSettings == null)
                await profiles.SaveSettings(true, true, FTUESteps.New);
            var page = new MainPageViewModel(profiles);
            // Init runs before the sends so the page receives them.
            page.Init();
            var message = new MessageModel("Oops", "No_Enough_Dimond", true);

            MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, message);
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            // The page keeps the sent instance, so closing through the page shows on
            // message.IsVisible.
            Assert.Same(message, page.Model.MessageModel);
            Assert.True(page.Model.MessageModel.IsVisible);
            Assert.True(page.Model.LoadingIsVisible);

            page.CloseMessageModalCommand.Execute();
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);

            Assert.False(message.IsVisible);
            Assert.False(page.Model.LoadingIsVisible);
        }

        /// <summary>
        /// The sign-in that a login or a linked provider saves is the one the inactivity re-login
        /// reads back, even when an older one was read before.
        /// </summary>
        [Fact]
        public async Task SavedSignIn_TheLatestIsReadBack()
        {
            var profiles = new UserProfileService();
            // The earlier sign-in is kept for the finally; if there was none, its SecureStorage
            // key is removed instead.
            var stored = profiles.UserRegisterModel;
            try
            {
                await profiles.SaveRegisterModel(new RegisterModel { Email = "first@example.com" });
                Assert.Equal("first@example.com", profiles.UserRegisterModel.Email);
                await profiles.SaveRegisterModel(new RegisterModel { Email = "second@example.com" });
                Assert.Equal("second@example.com", profiles.UserRegisterModel.Email);
            }
            finally
            {
                if (stored != null) await profiles.SaveRegisterModel(stored);
                else Xamarin.Essentials.SecureStorage.Remove("UserRegisterModel");
            }
        }

        /// <summary>
        /// Needs Xamarin.Forms' platform (the phone stand-in's Forms.Init): the app, its Properties
        /// and the main page cannot be built before it is in place.
        /// </summary>
        [Fact]
        public async Task GuestLogin_StoresTheServersGuestProfileAndOpensTheMainPage()
        {
            // The container supplies LoginViewModel with its registered services.
            var container = (Application.Current as PrismApplicationBase ?? new App()).Container;
            var login = (LoginViewModel)container.Resolve(typeof(LoginViewModel));
            var before = Application.Current.MainPage;

            // The command runs on the main thread as a tap would, and the loop polls every 50 ms
            // for at most 600 polls (30000 ms) until the main page changes or an error message
            // shows.
            Device.BeginInvokeOnMainThread(() => login.LoginGuestTappedCommand.Execute());
            for (var waited = 0; waited < 30000 && Application.Current.MainPage == before && !login.Model.MessageModel.IsVisible; waited += 50)
                await Task.Delay(50);

            var profile = new UserProfileService().CurrentProfile;
            // The error text is the failure message, so a login error is reported.
            Assert.False(login.Model.MessageModel.IsVisible, login.Model.MessageModel.Message);
            Assert.IsType<XF.Views.MainPage>(Application.Current.MainPage);
            Assert.Equal(new[] { LoginProvider.Guest }, profile.LinkedLoginProviders);
            Assert.True((bool)Application.Current.Properties["IsGuest"]);
            // The stored UserId must be one the server returns info for.
            Assert.NotNull(await container.Resolve<IUserService>().GetInfo(profile.UserId));
        }
    }
}
