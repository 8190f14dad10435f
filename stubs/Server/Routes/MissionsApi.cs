// Stand-in for the game's server: the routes under /missionsapi (daily missions and achievements:
// list and top up, skip, claim).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class MissionsApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/missionsapi");

            g.MapPost("mission/user/{userId:long}", async (HttpRequest request, long userId) =>
            {
                var requirements = await Api.Read<MissionDesiredStateRequirementsDto>(request);
                return CoreApi.WithUser(s, userId, u => Api.Json(s.ActiveMissions(u, requirements?.DesiredMissions ?? new Dictionary<MissionLengths, int>())));
            });
            g.MapPut("mission/user/{userId:long}/missions/{userMissionId:long}/state/{state:int}", (long userId, long userMissionId, int state) =>
                CoreApi.WithUser(s, userId, u => Api.Done(s.SetMissionState(u, userMissionId, (MissionStates)state), "the mission cannot take that state")));
            // The app reads the allowance as the skips used today (MissionsViewModel: allowance left = its own count minus this).
            g.MapGet("mission/skipallowance/user/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u => Api.Json(s.Seed.DailyMissionSkips - s.SkipsLeft(u))));
        }
    }
}
