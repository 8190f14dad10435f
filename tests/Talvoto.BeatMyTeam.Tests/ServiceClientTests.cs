/*
 * Tests the app's HTTP layer against a local server: CustomHttpClientHandler logs in again on 401
 * and resends timeouts, and two services turn status codes into list and bool results. Each test
 * starts its own LocalHttpServer, which answers by request and records every request it receives.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.Services.Services;
using Xunit;

namespace Talvoto.BeatMyTeam.Tests
{
    public class ServiceClientTests
    {
        /// <summary>
        /// A login manager that counts log-ins and hands out a Bearer token with the access token
        /// fresh.
        /// </summary>
        private class CountingLoginManager : ILoginManager
        {
            public int Logins;
            public Token CurrentToken { get; set; }
            public Task<LoginResponse> LoginAsync()
            {
                Logins++;
                CurrentToken = new Token { TokenType = "Bearer", AccessToken = "fresh" };
                return Task.FromResult(new LoginResponse { IsSuccess = true, Token = CurrentToken });
            }
        }

        /// <summary>
        /// Every service base address points to the same local server.
        /// </summary>
        private static ServiceConfiguration Config(string url) =>
            new ServiceConfiguration(url, url, url, url, url, url, "client", "scope", "secret", "key");

        [Fact]
        public async Task Unauthorized_LogsInOnceAndResendsWithTheNewToken()
        {
            // Only the fresh token gets 200; any other request, including the first one sent
            // without a token, gets 401.
            using var server = new LocalHttpServer(r => r.Headers["Authorization"] == "Bearer fresh" ? (200, "[]") : (401, ""));
            var login = new CountingLoginManager();
            var client = new HttpClient(new CustomHttpClientHandler(login));

            var response = await client.GetAsync(server.Url + "/coreapi/x");

            Assert.Equal(200, (int)response.StatusCode);
            Assert.Equal(1, login.Logins);
            // The first request has no Authorization header, and the resend carries the new token.
            Assert.Equal(new string[] { null, "Bearer fresh" }, server.Requests.Select(r => r.Authorization));
        }

        [Fact]
        public async Task Timeouts_AreResentAtMostFiveTimes()
        {
            // Every request times out with 504.
            using var server = new LocalHttpServer(r => (504, ""));
            var client = new HttpClient(new CustomHttpClientHandler(new CountingLoginManager()));

            var response = await client.GetAsync(server.Url + "/coreapi/x");

            Assert.Equal(504, (int)response.StatusCode);
            // There are five requests in all, and the last 504 is what the caller receives.
            Assert.Equal(5, server.Requests.Count);
        }

        [Fact]
        public async Task GetList_ReadsTheBodyOn200_AndIsEmptyOtherwise()
        {
            // A game week path ending in 7 returns one day; any other path returns 404.
            using var server = new LocalHttpServer(r => r.Url.AbsolutePath.EndsWith("/7") ? (200, "[{\"Id\":3}]") : (404, ""));
            var service = new GameDaysService(Config(server.Url), new NetworkService());

            var days = (await service.Get(7)).ToList();
            var none = await service.Get(8);

            Assert.Equal(3, Assert.Single(days).Id);
            // The 404 gives an empty list, not null or an exception.
            Assert.Empty(none);
            Assert.Equal("/coreapi/GameDays/GameWeek/7", server.Requests[0].Path);
        }

        [Fact]
        public async Task BoolHelpers_TakeOkAndNoContentAsSuccess()
        {
            // A path ending in /state/4 gets 204, a path containing /11/ gets 200, and any other
            // path gets 400.
            using var server = new LocalHttpServer(r => r.Url.AbsolutePath.EndsWith("/state/4") ? (204, "") : r.Url.AbsolutePath.Contains("/11/") ? (200, "") : (400, ""));
            var service = new MissionService(Config(server.Url), new NetworkService());

            Assert.True(await service.ClaimMission(1, 10));
            Assert.True(await service.SkipMission(1, 11));
            // Mission 12's 400 is reported as false.
            Assert.False(await service.SkipMission(1, 12));
        }
    }
}
