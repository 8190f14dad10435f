// Stand-in for the game's server: the push-notification register (no token needed) and small
// HTML pages for the web-app and NFT links the app opens.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class WebAndPush
    {
        public static void Map(WebApplication app, State s, ServerSettings settings)
        {
            app.MapPost(ServerSettings.PathOf(settings.PushNotificationServer) + "/register", async (HttpRequest request) =>
            {
                var registration = await Api.Read<JObject>(request);
                if (registration == null)
                    return Api.Fail("empty registration");
                lock (s.Sync)
                {
                    // An installation is registered once: a new registration of it replaces the old.
                    s.PushRegistrations.RemoveAll(r => (string)r["InstallationId"] == (string)registration["InstallationId"]);
                    s.PushRegistrations.Add(registration);
                }
                Console.WriteLine("[push] registered " + registration.ToString(Newtonsoft.Json.Formatting.None));
                return Results.Ok();
            });

            foreach (var (url, title) in new[] { (settings.WebAppUrl, "Web app"), (settings.NFTationalUrl, "NFT") })
            {
                var path = ServerSettings.PathOf(url);
                IResult Page(HttpRequest request) => Results.Content(
                    $"<!DOCTYPE html><html><head><title>{title}</title></head><body><h1>{title}</h1><p>{System.Net.WebUtility.HtmlEncode(request.Path + request.QueryString)}</p></body></html>",
                    "text/html");
                app.MapGet(path == "" ? "/" : path, Page);
                app.MapGet(path + "/{**rest}", Page);
            }
        }
    }
}
