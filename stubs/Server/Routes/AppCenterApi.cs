// Stand-in for the game's server: the app-centre routes under {AppCenterBaseUrl}/api (features,
// the latest release, the cloud configuration).
using Microsoft.AspNetCore.Builder;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class AppCenterApi
    {
        public static void Map(WebApplication app, State s, ServerSettings settings)
        {
            var g = app.MapGroup(ServerSettings.PathOf(settings.AppCenterBaseUrl) + "/api");

            g.MapGet("Features/GetAllFeatures", (string provider, bool isDev) => Api.Json(s.Seed.Features));
            // The seed's release is the latest; an app at that version or later is up to date.
            g.MapGet("Releases/latest/app/{appId}/version/{version}", (string appId, string version) =>
            {
                var release = s.Seed.Release;
                var isLatest = !Version.TryParse(version, out var current) || !Version.TryParse(release.Version, out var latest) || Full(current) >= Full(latest);
                return Api.Json(new Talvoto.BeatMyTeam.API.DTOs.ReleaseService.ReleaseDetailsDto
                {
                    Id = release.Id, Version = release.Version, InstallUrl = release.InstallUrl, MandatoryUpdate = release.MandatoryUpdate && !isLatest, IsLatest = isLatest
                });
            });
            g.MapGet("configuration/all/label/{env}", (string env) => Api.Json(s.Seed.Configuration));
        }

        /// <summary>A version with its missing parts as 0, so 1.0 and 1.0.0 compare equal.</summary>
        private static Version Full(Version v) => new Version(v.Major, v.Minor, Math.Max(0, v.Build), Math.Max(0, v.Revision));
    }
}
