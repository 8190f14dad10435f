using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Services;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    [Collection(GameServerFixture.Collection)]
    public class GameServerTests
    {
        private readonly GameServerFixture _fixture;

        public GameServerTests(GameServerFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task GuestLogin_ThenTheOpenedStarterPacksCardsAreInTheInventory()
        {
            var config = _fixture.Configuration;
            var network = new NetworkService();
            var accounts = new UserAccountService(config, network);
            var inventory = new InventoryService(config, network);
            // The token is shared by all services; with none cached the first call gets a 401 and
            // goes through discovery and the token endpoint before it is sent again.
            new IdentityServerLoginManager(new IdentityServerSettings
            {
                AuthenticationEndpoint = config.AuthenticationEndpoint, ClientId = config.ClientId, ClientSecret = config.ClientSecret, Scope = config.Scpoe
            }).CurrentToken = null;

            var login = await accounts.Login(Guid.NewGuid().ToString(), "en", "GooglePlay");
            var userId = login.LoginProfile.UserId;
            var opened = await inventory.OpenStarterPackAsync(new OpenPackDto { UserId = userId });
            var openedAgain = await inventory.OpenStarterPackAsync(new OpenPackDto { UserId = userId });
            var held = await inventory.GetPersons(userId, int.MaxValue, 0);

            Assert.Equal(LoginState.LoginSuccessfull, login.LoginState);
            Assert.Equal(OpenPackResult.OpenPackStatus.Succeeded, opened.Status);
            // Cards without a person are left out, and the opened persons are reduced to distinct
            // ids, while the held list is compared entry by entry. The inventory must therefore
            // hold exactly one entry per opened person.
            Assert.Equal(opened.Cards.Where(c => c.Person != null).Select(c => c.Person.Id).Distinct().OrderBy(id => id),
                         held.Select(p => p.Person.Id).OrderBy(id => id));
            Assert.NotEqual(OpenPackResult.OpenPackStatus.Succeeded, openedAgain.Status);
        }
    }
}
