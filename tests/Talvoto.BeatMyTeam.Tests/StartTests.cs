using System.IO;
using System.Linq;
using Talvoto.BeatMyTeam.PhoneStandIn;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The app's start on the phone stand-in, as a player sees it, with the game-server stand-in
    /// behind it.
    /// </summary>
    [Collection(GameServerFixture.Collection)]
    public class StartTests
    {
        private readonly GameServerFixture _fixture;

        public StartTests(GameServerFixture fixture) => _fixture = fixture;

        [Fact]
        public void GuestLogin_LeadsThroughTheFirstRunToTheServersCompetitions_AndARestartKeepsTheProfile()
        {
            PhoneFixture.UseFreshDataFolder();
            var log = new StringWriter();
            var phone = new Phone(log);
            phone.Start();
            try
            {
                Assert.StartsWith("[page] Login", phone.Screen());

                Assert.True(phone.Tap("PLAY AS A GUEST"));
                Assert.True(phone.WaitFor("PROCEED TO THE GAME", 60), log + phone.Screen());
                // As a player, once the page has slid in: a tap while the app still navigates
                // is dropped (BMTNavigationService.IsNavigate).
                phone.Wait(2);
                Assert.True(phone.Tap("PROCEED TO THE GAME"));
                Assert.True(phone.WaitFor("Please Select Competition", 30), log + phone.Screen());
                Assert.True(phone.Tap("Please Select Competition"));

                var first = _fixture.Server.State.Competitions.Values.OrderBy(c => c.DisplayOrder).First();
                Assert.True(phone.WaitFor(first.Name, 10), log + phone.Screen());
            }
            finally
            {
                phone.Quit();
            }

            var restarted = new Phone(log);
            restarted.Start();
            try
            {
                Assert.StartsWith("[page] MainPage", restarted.Screen());
                Assert.True(restarted.WaitFor("PROCEED TO THE GAME", 60), log + restarted.Screen());
            }
            finally
            {
                restarted.Quit();
            }
        }
    }
}
