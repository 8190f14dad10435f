// Stand-in for the game's server: builds and starts the ASP.NET Core app (REST routes, token
// endpoint, SignalR hubs) on the address that 003's appsettings.json names. Tests start it
// in-process through GameServer.StartAsync; Program.cs does the same and waits.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talvoto.BeatMyTeam.Server.Routes;

namespace Talvoto.BeatMyTeam.Server
{
    /// <summary>
    /// The values the server takes from 003_TalvotoBeatMyTeamXF/appsettings.json (BeatMyTeamService).
    /// </summary>
    public class ServerSettings
    {
        public string ServerBaseUrl { get; set; }
        public string WebAppUrl { get; set; }
        public string AppCenterBaseUrl { get; set; }
        public string PushNotificationServer { get; set; }
        public string NFTationalUrl { get; set; }
        public string SignalrUrl { get; set; }
        public string AppKey { get; set; }
        public string AuthenticationEndpoint { get; set; }
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string Scope { get; set; }

        public const string RelativePath = "003_TalvotoBeatMyTeamXF/appsettings.json";

        /// <summary>
        /// Walks up from the working folder and from the assembly's folder until a folder holds
        /// 003_TalvotoBeatMyTeamXF/appsettings.json.
        /// </summary>
        public static string FindFile()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var candidate = Path.Combine(dir.FullName, RelativePath);
                    if (File.Exists(candidate))
                        return candidate;
                }
            }
            throw new FileNotFoundException($"{RelativePath} was not found above {Directory.GetCurrentDirectory()} or {AppContext.BaseDirectory}");
        }

        public static ServerSettings Load()
        {
            var service = JObject.Parse(File.ReadAllText(FindFile()))["BeatMyTeamService"];
            var settings = service.ToObject<ServerSettings>();
            var auth = service["ServiceAuthentication"];
            settings.AuthenticationEndpoint = (string)auth["AuthenticationEndpoint"];
            settings.ClientId = (string)auth["ClientId"];
            settings.ClientSecret = (string)auth["ClientSecret"];
            settings.Scope = (string)auth["Scope"];
            return settings;
        }

        /// <summary>The path part of a configured URL, without a trailing slash ("" for the root).</summary>
        public static string PathOf(string url) => new Uri(url).AbsolutePath.TrimEnd('/');
    }

    /// <summary>
    /// A running server: the ASP.NET Core app, its settings and its game state.
    /// </summary>
    public sealed class GameServer : IAsyncDisposable
    {
        public WebApplication App { get; private set; }
        public ServerSettings Settings { get; private set; }
        public State State { get; private set; }
        public string Url { get; private set; }

        /// <summary>
        /// Builds and starts the server on <paramref name="url"/>, or on ServerBaseUrl of
        /// appsettings.json when none is given.
        /// </summary>
        public static async Task<GameServer> StartAsync(string url = null)
        {
            var settings = ServerSettings.Load();
            url ??= settings.ServerBaseUrl;

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            builder.Services.AddSignalR();

            var app = builder.Build();
            var state = State.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            state.Hubs = new HubMessages(app.Services);

            var auth = new Auth(settings);
            auth.Map(app);
            HubMessages.Map(app);

            CoreApi.Map(app, state);
            ShopApi.Map(app, state);
            PacksApi.Map(app, state);
            FriendsApi.Map(app, state);
            ContestsApi.Map(app, state);
            MissionsApi.Map(app, state);
            UserProfileApi.Map(app, state, settings);
            LeaderboardsApi.Map(app, state);
            AdsApi.Map(app, state);
            CollectiblesApi.Map(app, state);
            AppCenterApi.Map(app, state, settings);
            WebAndPush.Map(app, state, settings);

            await app.StartAsync();
            return new GameServer { App = app, Settings = settings, State = state, Url = url };
        }

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }

    /// <summary>
    /// Replies and request bodies in Newtonsoft JSON, as 002's ServiceBase reads and writes them
    /// (enums as numbers).
    /// </summary>
    public static class Api
    {
        public static IResult Json(object value) =>
            value == null ? Results.NotFound() : Results.Content(JsonConvert.SerializeObject(value), "application/json");

        /// <summary>A refused request: 400 with the reason, so the client's helpers read it as a failure.</summary>
        public static IResult Fail(string error) =>
            Results.Content(JsonConvert.SerializeObject(new { error }), "application/json", null, StatusCodes.Status400BadRequest);

        public static IResult Done(bool ok, string error = "refused") => ok ? Results.Ok() : Fail(error);

        public static async Task<T> Read<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            var text = await reader.ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? default : JsonConvert.DeserializeObject<T>(text);
        }

        /// <summary>Page of a list as the paged routes take it (pageSize, pageIndex).</summary>
        public static List<T> Page<T>(IEnumerable<T> items, int pageSize, int pageIndex) =>
            items.Skip((int)Math.Min(int.MaxValue, (long)Math.Max(0, pageIndex) * Math.Max(0, pageSize))).Take(Math.Max(0, pageSize)).ToList();
    }
}
