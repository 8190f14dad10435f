using System;
using System.IO;
using System.Linq;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Talvoto.BeatMyTeam.Server;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// What the job tests share: the game-server stand-in's state, the phone's log, and the
    /// phone stand-in started, logged in as the seeded user or a new guest.
    /// </summary>
    public abstract class PhoneJobTests
    {
        protected const string DemoEmail = "demo@example.com";
        protected const string DemoPassword = "demo1234";

        protected readonly GameServerFixture _fixture;
        protected readonly StringWriter _log = new StringWriter();

        protected PhoneJobTests(GameServerFixture fixture) => _fixture = fixture;

        protected State State => _fixture.Server.State;

        protected User Demo => State.Users.Values.Single(u => u.Email == DemoEmail);

        /// <summary>Starts the app, on a fresh data folder if asked, from a tapped notification of the content type if one is given.</summary>
        protected Phone Start(bool fresh = false, string notification = null)
        {
            if (fresh)
                PhoneFixture.UseFreshDataFolder();
            var phone = new Phone(_log);
            phone.Start(notification);
            return phone;
        }

        /// <summary>Sends the seeded user's e-mail and password on the log-in page; waits for the text, if one is given.</summary>
        protected void LogInAsDemo(Phone phone, string shown = "Alex Morgan")
        {
            Assert.True(phone.Type("Email", DemoEmail));
            Assert.True(phone.Type("Password", DemoPassword));
            Assert.True(phone.Tap("LOGIN"));
            if (shown != null)
                Assert.True(phone.WaitFor(shown, 60), _log + phone.Screen());
        }

        /// <summary>A new phone on which the seeded user has logged in; the special offers closed unless told not to.</summary>
        protected Phone StartAsDemo(string shown, bool closeOffers = true)
        {
            var phone = Start(fresh: true);
            try
            {
                LogInAsDemo(phone, shown);
                if (closeOffers)
                    CloseOffers(phone);
                return phone;
            }
            catch
            {
                phone.Quit();
                throw;
            }
        }

        /// <summary>Waits for the start-up's special offers and closes them with the back key.</summary>
        protected void CloseOffers(Phone phone)
        {
            if (Until(() => _log.ToString().Contains("page_visit {SpecialOffersPopup"), 15))
            {
                phone.Wait(2);
                phone.Back();
                phone.Wait(2);
            }
        }

        /// <summary>
        /// A new guest whose first run the server counts as done (its favourite competition set),
        /// with cards of the competition's players if one is named: logged in once, then started
        /// again with the stored guest profile.
        /// </summary>
        protected Phone StartGuest(out User guest, long? playersOf = null)
        {
            var phone = Start(fresh: true);
            try
            {
                Assert.True(phone.Tap("PLAY AS A GUEST"));
                Assert.True(phone.WaitFor("PROCEED TO THE GAME", 60), _log + phone.Screen());
                guest = NewestUser();
            }
            finally { phone.Quit(); }

            lock (State.Sync)
            {
                guest.FtueCompleted = true;
                guest.FavoriteCompetitionId = State.Competitions.Keys.First();
            }
            if (playersOf.HasValue)
                GivePlayers(guest, playersOf.Value);

            var restarted = Start();
            Assert.True(restarted.WaitFor("SHOP", 60), _log + restarted.Screen());
            CloseOffers(restarted);
            return restarted;
        }

        /// <summary>Cards of the competition's players in the user's inventory.</summary>
        protected void GivePlayers(User user, long competitionId)
        {
            lock (State.Sync)
                foreach (var person in State.PersonsOf(competitionId).Take(6).ToList())
                    State.AddPerson(user, person);
        }

        protected User NewestUser()
        {
            lock (State.Sync)
                return State.Users.Values.OrderBy(u => u.Id).Last();
        }

        protected static bool Until(Func<bool> condition, double seconds = 10) => Phone.Until(condition, seconds);
    }
}
