using System.Threading.Tasks;
using Talvoto.BeatMyTeam.Server;
using Talvoto.BeatMyTeam.Services.Services;
using Xunit;

// 002 keeps its login settings and token in static fields that every service instance overwrites,
// so test classes that build services must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// Starts the game-server stand-in once for the test classes of the "GameServer" collection, on
    /// the address 003's appsettings.json names, and builds the client's ServiceConfiguration from
    /// the same settings in the order App.Registration.cs passes them.
    /// </summary>
    public class GameServerFixture : IAsyncLifetime
    {
        public const string Collection = "GameServer";

        public GameServer Server { get; private set; }
        public ServiceConfiguration Configuration { get; private set; }

        public async Task InitializeAsync()
        {
            Server = await GameServer.StartAsync();
            var s = Server.Settings;
            Configuration = new ServiceConfiguration(s.ServerBaseUrl, s.WebAppUrl, s.AppCenterBaseUrl, s.PushNotificationServer,
                s.NFTationalUrl, s.AuthenticationEndpoint, s.ClientId, s.Scope, s.ClientSecret, s.AppKey);
        }

        public Task DisposeAsync() => Server.DisposeAsync().AsTask();
    }

    [CollectionDefinition(GameServerFixture.Collection)]
    public class GameServerCollection : ICollectionFixture<GameServerFixture>
    {
    }
}
