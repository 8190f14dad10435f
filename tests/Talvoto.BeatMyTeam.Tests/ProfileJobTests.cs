using System;
using System.Collections.Generic;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Friends;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.Server;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views;
using Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The seeded player's boards, profile, friends and notifications on the phone stand-in, with
    /// the game-server stand-in behind it: leaderboards (J14), the promotion modal (J15), the own
    /// profile (J18), another player's profile (J19), the bell (J21) and a notification's link (J25).
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class ProfileJobTests : PhoneJobTests
    {
        /// <summary>
        /// Tests in one xUnit collection share this fixture and do not run in parallel, so a test
        /// may edit the shared State as long as it restores it.
        /// </summary>
        public ProfileJobTests(GameServerFixture fixture) : base(fixture) { }

        [Fact]
        public void DivisionLeaderboard_ShowsTheServersBoardsAndItsHallOfFame()
        {
            // Names of everyone the seeded user follows, read from the server before the phone
            // starts, so the board can be compared with the server's own follows.
            var friends = State.Follows.Where(f => f.UserId == Demo.Id).Select(f => State.Users[f.FollowedUserId].Name).ToList();
            // Any user other than the seeded user who is not among those follows; the friends
            // board must not list them.
            var stranger = State.Users.Values.First(u => u.Id != Demo.Id && !friends.Contains(u.Name)).Name;
            // The Hall of Fame user with the most GPs is expected on that board; First throws if
            // the seed has no Hall of Fame user.
            var hallOfFame = State.Users.Values.Where(u => u.LeagueLevel == LeagueLevel.HallOfFame).OrderByDescending(u => u.GPs).First().Name;
            // Waiting for the settings icon shows that Main has loaded after log-in.
            var phone = StartAsDemo("icon_settings");
            try
            {
                Assert.True(phone.Tap("icon_friends"));
                Assert.True(phone.WaitFor("FRIENDS LEADERBOARD", 30), _log + phone.Screen());
                // After keeps only the text past the last FRIENDS LEADERBOARD heading, so names
                // shown elsewhere on screen don't count; rows may load after the heading, hence
                // the poll.
                Assert.True(Until(() => friends.All(After(phone, "FRIENDS LEADERBOARD").Contains), 20), _log + phone.Screen());
                Assert.DoesNotContain(stranger, After(phone, "FRIENDS LEADERBOARD"));

                phone.Wait(1);
                Assert.True(phone.Tap("HALL OF FAME"));
                // The quotes restrict the match to the label written in quotes in the screen text,
                // and the top Hall of Fame name must appear after that label.
                Assert.True(Until(() => After(phone, "\"HALL OF FAME\"").Contains(hallOfFame), 20), _log + phone.Screen());
            }
            finally
            {
                // Quit runs even when an assertion fails, so the next test can start its own
                // phone.
                phone.Quit();
            }
        }

        [Fact]
        public void Leaderboards_StayLockedForARookie()
        {
            // The seeded user's league and division are saved so finally can restore them for the
            // other tests.
            var (league, division) = (Demo.LeagueLevel, Demo.DivisionLevel);
            lock (State.Sync)
                (Demo.LeagueLevel, Demo.DivisionLevel) = (LeagueLevel.Rookie, DivisionLevel.Rookie);
            // Declared outside try so finally can quit it; it stays null if StartAsDemo throws,
            // and StartAsDemo quits its own phone in that case.
            Phone phone = null;
            try
            {
                phone = StartAsDemo("icon_settings");
                Assert.True(phone.Tap("icon_friends"));

                // A Rookie sees the unlock message in place of the boards, and the friends board
                // heading must be absent.
                Assert.True(phone.WaitFor("to unlock leaderboards", 20), _log + phone.Screen());
                Assert.DoesNotContain("FRIENDS LEADERBOARD", phone.Screen());
            }
            finally
            {
                // The null check covers a failure before a phone was returned.
                phone?.Quit();
                lock (State.Sync)
                    (Demo.LeagueLevel, Demo.DivisionLevel) = (league, division);
            }
        }

        [Fact]
        public void Tiers_MarkThePlayersLeagueBarAndItsDivisions()
        {
            var (league, division) = (Demo.LeagueLevel, Demo.DivisionLevel);
            // Bronze4 is the fourth division of the Bronze league, which the two Lit checks below
            // expect to find lit.
            lock (State.Sync)
                (Demo.LeagueLevel, Demo.DivisionLevel) = (LeagueLevel.Bronze, DivisionLevel.Bronze4);
            Phone phone = null;
            try
            {
                phone = StartAsDemo("icon_settings");
                Assert.True(phone.Tap("icon_leaderboard"));
                Assert.True(phone.WaitFor("PROGRESSION", 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("PROGRESSION"));
                // The division icon's name in the screen text shows that the tiers have rendered
                // before the tree is read.
                Assert.True(phone.WaitFor("league_bronze04", 10), _log + phone.Screen());

                // The third bar, Bronze's, is the one lit; the fourth of the five division icons.
                var tiers = OnMain(() => Find<Tiers>(Xamarin.Forms.Application.Current.MainPage));
                // Lit reads live layout objects, so it runs on the main thread; of the league
                // bars, only Bronze's may be lit.
                Assert.Equal(new[] { "bronze_logo" }, OnMain(() => Lit(tiers.FindByName<FlexLayout>("flex"))));
                // Of the division icons, only the Bronze4 icon may be lit.
                Assert.Equal(new[] { "league_bronze04" }, OnMain(() => Lit(tiers.FindByName<FlexLayout>("flexLeagueIcon"))));
            }
            finally
            {
                phone?.Quit();
                lock (State.Sync)
                    (Demo.LeagueLevel, Demo.DivisionLevel) = (league, division);
            }
        }

        [Fact]
        public void Promotion_PushedByTheServer_OpensTheModal_AndGotItClaimsItsPrize()
        {
            var phone = StartAsDemo("icon_settings");
            try
            {
                // The coin count before the promotion; the claim must add exactly the prizes to
                // this number.
                var coins = Demo.Coins;
                // The prize list of the first Striker promotion entry in the seed's settings goes
                // with the notification.
                var prizes = State.Seed.CommonSettings.StrikerPromotionPrizeWinnings.Values.First();
                lock (State.Sync)
                {
                    // Notify appends the notification to the user; the reached division is set
                    // inside the same lock, before any other holder of State.Sync can read the
                    // notification.
                    State.Notify(Demo, NotificationType.UserPromoted, "Promoted", prizes: prizes);
                    Demo.Notifications.Last().ReachedDivisionLevelId = (long)DivisionLevel.Striker4;
                }
                // The poll below watches this same notification object until it is marked read.
                var promotion = Demo.Notifications.Last();

                Assert.True(phone.WaitFor("GOT IT", 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("GOT IT"));

                Assert.True(Until(() => promotion.IsRead, 20), _log + phone.Screen());
                // Claiming adds each prize's Amount to the coins; for example, prizes of 100 and
                // 50 on 1,000 coins must give 1,150.
                Assert.Equal(coins + prizes.Sum(p => p.Amount), Demo.Coins);
                // The modal closes once the prize has been claimed.
                Assert.True(Until(() => !phone.Screen().Contains("GOT IT"), 10), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Demotion_PushedByTheServer_IsTitledAsSuch_AndGotItMarksItRead()
        {
            var phone = StartAsDemo("icon_settings");
            try
            {
                lock (State.Sync)
                    State.Notify(Demo, NotificationType.UserDemoted, "Demoted");
                var demotion = Demo.Notifications.Last();

                // A demotion shows its own title but has the same GOT IT button as a promotion.
                Assert.True(phone.WaitFor("YOU'VE BEEN DEMOTED", 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("GOT IT"));

                // Pressing GOT IT marks the demotion read on the server.
                Assert.True(Until(() => demotion.IsRead, 20), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void UserProfile_ChangesTheNameOnTheServer_AndCopiesTheUserId()
        {
            // Name and image are saved because LogInAndOpenOwnProfile swaps the avatar and this
            // test renames the user.
            var (name, image) = (Demo.Name, Demo.ImageUrl);
            Phone phone = null;
            try
            {
                phone = LogInAndOpenOwnProfile();
                // Tapping the shown name opens the name editor.
                Assert.True(phone.Tap(name));
                Assert.True(phone.WaitFor("Save", 10), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Type("Name", "Alex the Great"));
                Assert.True(phone.Tap("Save"));
                // The server must hold the new name first; the profile must then show it.
                Assert.True(Until(() => Demo.Name == "Alex the Great", 20), _log + phone.Screen());
                Assert.True(phone.WaitFor("Alex the Great", 10), _log + phone.Screen());

                phone.Wait(1);
                // ShownUserId is the shortened id the profile shows; tapping it must put exactly
                // that text on the clipboard.
                Assert.True(phone.Tap(ShownUserId));
                // The copy is read back through the Xamarin.Essentials clipboard.
                Assert.True(Until(() => Clipboard.Text == ShownUserId, 10), _log + phone.Screen());
                Assert.Contains("Copied", phone.Screen());
            }
            finally
            {
                phone?.Quit();
                lock (State.Sync)
                    (Demo.Name, Demo.ImageUrl) = (name, image);
            }
        }

        [Fact]
        public void ChangeName_ABlankNameTheServerRefuses_ShowsOopsAndKeepsTheName()
        {
            var (name, image) = (Demo.Name, Demo.ImageUrl);
            Phone phone = null;
            try
            {
                phone = LogInAndOpenOwnProfile();
                Assert.True(phone.Tap(name));
                Assert.True(phone.WaitFor("Save", 10), _log + phone.Screen());
                phone.Wait(1);
                // A single space is a blank name, which the server refuses.
                Assert.True(phone.Type("Name", " "));
                Assert.True(phone.Tap("Save"));

                Assert.True(phone.WaitFor("Oops", 20), _log + phone.Screen());
                // The server kept the old name.
                Assert.Equal(name, Demo.Name);
            }
            finally
            {
                phone?.Quit();
                // Only the image is restored, since the name is asserted unchanged above.
                lock (State.Sync)
                    Demo.ImageUrl = image;
            }
        }

        [Fact]
        public void FavouriteCompetition_TheCurrentOneCannotBeSaved_AnotherIsSavedOnTheServer()
        {
            // The current favourite; Value throws if the seeded user has none.
            var favourite = Demo.FavoriteCompetitionId;
            var current = State.Competitions[favourite.Value];
            // The first competition by display order that is offered as a favourite and is not the
            // current one.
            var other = State.Competitions.Values.Where(c => c.InFavCompetitions && c.Id != current.Id).OrderBy(c => c.DisplayOrder).First();
            var image = Demo.ImageUrl;
            Phone phone = null;
            try
            {
                phone = LogInAndOpenOwnProfile();
                // The profile lists the favourite under its area name in capitals; tapping that
                // opens the picker.
                Assert.True(phone.Tap(current.Area.Name.ToUpper()));
                Assert.True(phone.WaitFor("CHANGE", 10), _log + phone.Screen());
                phone.Wait(1);

                Assert.True(phone.Tap($"{current.Name} ({current.Area.Name})"));
                // Pressing CHANGE with the current competition picked must save nothing; the tap's
                // result isn't asserted, since the checks that follow are what matter.
                phone.Tap("CHANGE");
                // A fixed wait, because there is no change to poll for.
                phone.Wait(2);
                // The server still holds the current favourite, and the picker stays open.
                Assert.Equal(current.Id, Demo.FavoriteCompetitionId);
                Assert.Contains("CHANGE", phone.Screen());

                Assert.True(phone.Tap($"{other.Name} ({other.Area.Name})"));
                Assert.True(phone.Tap("CHANGE"));
                // The other competition is saved on the server, and the picker then closes.
                Assert.True(Until(() => Demo.FavoriteCompetitionId == other.Id, 20), _log + phone.Screen());
                Assert.True(Until(() => !phone.Screen().Contains("CHANGE"), 10), _log + phone.Screen());
            }
            finally
            {
                phone?.Quit();
                // The old favourite and image are put back even if the test failed.
                lock (State.Sync)
                    (Demo.FavoriteCompetitionId, Demo.ImageUrl) = (favourite, image);
            }
        }

        [Fact]
        public void AnotherPlayersProfile_UnfollowsOnTheServer_AndTheFriendsBoardDropsThem()
        {
            // The first user the seeded user follows; First throws if the seed has no follow.
            var friend = State.Follows.Where(f => f.UserId == Demo.Id).Select(f => State.Users[f.FollowedUserId]).First();
            var phone = StartAsDemo("icon_settings");
            try
            {
                Assert.True(phone.Tap("icon_friends"));
                // The friend's name must be listed after the heading before it can be tapped.
                Assert.True(Until(() => After(phone, "FRIENDS LEADERBOARD").Contains(friend.Name), 30), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap(friend.Name));
                Assert.True(phone.WaitFor("UNFOLLOW", 20), _log + phone.Screen());
                phone.Wait(1);

                Assert.True(phone.Tap("UNFOLLOW"));
                // The follow row is gone from the server's State.
                Assert.True(Until(() => !State.Follows.Any(f => f.UserId == Demo.Id && f.FollowedUserId == friend.Id), 20), _log + phone.Screen());
                // The button turns into FOLLOW; the quotes keep the old UNFOLLOW label, which
                // contains FOLLOW, from matching.
                Assert.True(phone.WaitFor("\"FOLLOW\"", 10), _log + phone.Screen());

                // Back on the friends board, the list must reload without the friend.
                phone.Back();
                Assert.True(Until(() => !After(phone, "FRIENDS LEADERBOARD").Contains(friend.Name), 20), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
                // The follow is re-added only if it is missing, so a failure before the unfollow
                // does not create a duplicate.
                lock (State.Sync)
                    if (!State.Follows.Any(f => f.UserId == Demo.Id && f.FollowedUserId == friend.Id))
                        State.Follows.Add(new FriendsDto { UserId = Demo.Id, FollowedUserId = friend.Id });
            }
        }

        [Fact]
        public void Bell_ShowsTheNewNotification_AndOpeningItMarksThemOld()
        {
            // The notification is added before log-in, so the app finds it new at start-up.
            lock (State.Sync)
                State.Notify(Demo, NotificationType.SentByAdmin, "Hello");
            var phone = StartAsDemo("icon_settings");
            try
            {
                // The bell's new-notification flag is read from the MainViewModel that the app's
                // Prism container resolves.
                var main = (MainViewModel)Prism.PrismApplicationBase.Current.Container.Resolve(typeof(MainViewModel));
                Assert.True(Until(() => main.Model.IsNewNotification, 20), _log + phone.Screen());

                Assert.True(phone.Tap("icon_notification"));
                // The list shows the SentByAdmin icon, whose name ends in the type's number.
                Assert.True(phone.WaitFor("notification_blue_icon_" + (int)NotificationType.SentByAdmin, 20), _log + phone.Screen());
                // Opening the list must clear IsNew on every notification the user has on the
                // server, and the flag on Main must clear with it.
                Assert.True(Until(() => Demo.Notifications.All(n => !n.IsNew), 20), _log + phone.Screen());
                Assert.False(main.Model.IsNewNotification);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void NotificationPreferences_TheAllSwitchTurnsEveryTypeOffOnTheServer()
        {
            var phone = StartAsDemo("icon_settings");
            try
            {
                Assert.True(phone.Tap("icon_notification"));
                Assert.True(phone.WaitFor("PREFERENCES", 20), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("PREFERENCES"));
                Assert.True(phone.WaitFor("AllNotifications_Title", 20), _log + phone.Screen());
                Assert.True(phone.WaitFor("UserPromoted_Title", 20), _log + phone.Screen());
                phone.Wait(1);

                // The all switch carries the ON label while it is on; tapping it turns every type
                // off.
                Assert.True(phone.Tap("ON_Uppercase"));
                // Every one of the user's preferences on the server must now be off.
                Assert.True(Until(() => Demo.Preferences.All(p => !p.State), 20), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
                // Each preference is switched back on, even if the test failed.
                lock (State.Sync)
                    Demo.Preferences.ForEach(p => p.State = true);
            }
        }

        [Fact]
        public void NotificationPreferences_OneTypeOff_IsSavedAlone_AndTheAllSwitchFollows()
        {
            var phone = StartAsDemo("icon_settings");
            try
            {
                Assert.True(phone.Tap("icon_notification"));
                Assert.True(phone.WaitFor("PREFERENCES", 20), _log + phone.Screen());
                phone.Wait(1);
                Assert.True(phone.Tap("PREFERENCES"));
                Assert.True(phone.WaitFor("UserPromoted_Title", 20), _log + phone.Screen());

                // The page's view model is taken from the live tree on the main thread, so a
                // single row can be toggled without finding its switch on screen.
                var preferences = (NotificationPreferencesViewModel)OnMain(() => Find<NotificationPreferences>(Xamarin.Forms.Application.Current.MainPage).BindingContext);
                var promoted = preferences.Model.Preferences.First(p => p.NotificationTypeId == NotificationType.UserPromoted);
                // Runs the row's toggle command on the main thread, as a tap on its switch would.
                OnMain(() => ((Prism.Commands.DelegateCommand<NotificationPreference>)promoted.ToggleCommand).Execute(promoted));

                // Only UserPromoted goes off on the server, every other type stays on, and the all
                // switch shows off because not every type is on.
                Assert.True(Until(() => !Demo.Preferences.Single(p => p.NotificationTypeId == NotificationType.UserPromoted).State, 20), _log + phone.Screen());
                Assert.All(Demo.Preferences.Where(p => p.NotificationTypeId != NotificationType.UserPromoted), p => Assert.True(p.State));
                Assert.False(preferences.Model.AllNotification.State);
            }
            finally
            {
                phone.Quit();
                lock (State.Sync)
                    Demo.Preferences.ForEach(p => p.State = true);
            }
        }

        [Fact]
        public void NotificationLink_TappedWithTheAppClosed_OpensTheDivisionLeaderboardAfterLogIn()
        {
            // Passing Division starts the app as if a notification of that content type had been
            // tapped while the app was closed.
            var phone = Start(fresh: true, notification: "Division");
            try
            {
                // null skips waiting for Main, since after log-in the link should open the
                // division leaderboard.
                LogInAsDemo(phone, null);

                Assert.True(phone.WaitFor("HALL OF FAME", 60), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void LogIn_RegistersThePhonesPushTokenForThePlayer()
        {
            var phone = Start(fresh: true);
            try
            {
                // The push token the phone's Firebase Messaging gives, read by blocking on the
                // task; log-in must register it.
                var token = Firebase.Messaging.FirebaseMessaging.Instance.GetToken().Result.ToString();
                LogInAsDemo(phone, null);

                Assert.True(Until(() =>
                {
                    lock (State.Sync)
                        return State.PushRegistrations.Any(r => (string)r["Handle"] == token && (string)r["UserId"] == Demo.Id.ToString() && (int)r["Platform"] == 2);
                }, 60), _log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }
        }

        /// <summary>The id the profile shows: the first and last eight characters of the user's.</summary>
        private string ShownUserId => Demo.AppUserId.Substring(0, 8) + Demo.AppUserId.Substring(Demo.AppUserId.Length - 8);

        /// <summary>
        /// The seeded player, wearing an avatar whose picture no collectible on the Main slider
        /// shares (so a finger on it finds the avatar), logs in and taps the avatar on Main.
        /// </summary>
        private Phone LogInAndOpenOwnProfile()
        {
            // The first seeded avatar whose file name no collectible image shares; First throws if
            // every avatar shares one.
            lock (State.Sync)
                Demo.ImageUrl = State.Seed.Avatars.Select(a => a.Uri).First(uri => State.Seed.Collectibles.All(c => FileOf(c.ImageUrl) != FileOf(uri)));
            // Settings-icon wait and closed offers come from StartAsDemo, so Main is ready to be
            // tapped.
            var phone = StartAsDemo("icon_settings");
            try
            {
                // The avatar is found on Main by its file name.
                Assert.True(phone.Tap(FileOf(Demo.ImageUrl)));
                // The profile is open once the shortened id appears.
                Assert.True(phone.WaitFor(ShownUserId, 30), _log + phone.Screen());
                phone.Wait(1);
                return phone;
            }
            catch
            {
                // The phone is quit before the exception is rethrown, because the caller never
                // receives a phone to quit.
                phone.Quit();
                throw;
            }
        }

        /// <summary>
        /// The last path segment of the URL, for example ball.png for a URL ending in
        /// /img/ball.png.
        /// </summary>
        private static string FileOf(string url) => new Uri(url).Segments.Last();

        /// <summary>The screen from the last place the text shows on.</summary>
        private static string After(Phone phone, string text)
        {
            var screen = phone.Screen();
            // The last occurrence is used, so the result is the text after the newest copy of the
            // heading.
            var at = screen.LastIndexOf(text, StringComparison.Ordinal);
            // An absent text gives an empty string, so Contains checks fail and DoesNotContain
            // checks pass.
            return at < 0 ? string.Empty : screen.Substring(at);
        }

        /// <summary>
        /// Runs work on the UI thread and blocks the test thread until it returns, because
        /// Xamarin.Forms elements are read there.
        /// </summary>
        private static T OnMain<T>(Func<T> work) => Device.InvokeOnMainThreadAsync(work).Result;

        private static void OnMain(Action work) => Device.InvokeOnMainThreadAsync(work).Wait();

        /// <summary>
        /// Depth-first search through logical children: returns the element itself if it is a T,
        /// otherwise the first match in child order, or null.
        /// </summary>
        private static T Find<T>(Element element) where T : Element =>
            element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(e => e != null);

        /// <summary>The image names of a row's cells whose frame is lit (a gradient background).</summary>
        private static string[] Lit(FlexLayout row) => row.Children.Cast<Grid>()
            .Where(cell => ((Frame)cell.Children[0]).Background is LinearGradientBrush)
            .Select(cell => ((FileImageSource)((FFImageLoading.Forms.CachedImage)cell.Children[1]).Source).File)
            .ToArray();
    }
}
