// Stand-in for the game's server: the routes under /contestsapi (joining contests and trainings,
// decks, contest maps and events, training status, starting a training).
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class ContestsApi
    {
        /// <summary>The body of Contest/Join (the app's ContestModel).</summary>
        public class JoinModel
        {
            public long UserId { get; set; }
            public bool Virtual { get; set; }
            public long ContestId { get; set; }
            public long CombinationId { get; set; }
            public long ContestTypeId { get; set; }
        }

        /// <summary>The body of Contest/SetDeckPersons (the app's SaveDeckModel).</summary>
        public class SaveDeckModel
        {
            public long ContestRequestId { get; set; }
            public List<long> PlayerCardIds { get; set; }
            public List<long> BoosterCardIds { get; set; }
            public List<long> AutoBoosterCardIds { get; set; }
            public long? CaptainCardId { get; set; }
            public long? CoachCardId { get; set; }
            public bool IsAutoSelect { get; set; }
        }

        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/contestsapi");

            g.MapPost("Contest/Join", async (HttpRequest request) =>
            {
                var model = await Api.Read<JoinModel>(request);
                return CoreApi.WithUser(s, model?.UserId, u =>
                {
                    string error;
                    var r = model.Virtual
                        ? s.JoinTraining(u, model.ContestTypeId, out error)
                        : s.Join(u, model.CombinationId, model.ContestTypeId, out error);
                    return r == null ? Api.Fail(error) : Api.Json(s.Extended(r));
                });
            });
            g.MapPost("Contest/SetDeckPersons", async (HttpRequest request) =>
            {
                var model = await Api.Read<SaveDeckModel>(request);
                lock (s.Sync)
                {
                    var r = model == null ? null : s.Request(model.ContestRequestId);
                    if (r == null || !s.CanEditDeck(r))
                        return Api.Fail("no deck to change");
                    var u = s.Users[r.UserId];
                    s.SetDeckPersons(u, r, model.PlayerCardIds ?? new List<long>(), model.CaptainCardId, model.CoachCardId);
                    s.SetDeckBoosters(u, r, (model.BoosterCardIds ?? new List<long>()).Concat(model.AutoBoosterCardIds ?? new List<long>()));
                    if (model.IsAutoSelect)
                        s.Progress(u, Talvoto.BeatMyTeam.API.DTOs.MissionService.MissionTypes.UseAutoSelect, 1);
                    return Api.Json(s.Map(r));
                }
            });
            g.MapGet("Contest/deck/{contestRequestId:long}", (long contestRequestId) => WithRequest(s, contestRequestId, r =>
                Api.Json(r.Cards.Select(c => new ContestDeckDto { InventoryCardId = c.InventoryPersonId, GpAmount = c.Gp, Goals = c.Goals, InventoryCardType = "Person" })
                    .Concat(r.Boosters.Select(b => new ContestDeckDto { InventoryCardId = b.InventoryBoosterId, InventoryCardType = "Booster" })).ToList())));
            g.MapGet("Contest/map/contestrequest/{contestRequestId:long}", (long contestRequestId) => WithRequest(s, contestRequestId, r => Api.Json(s.Map(r))));
            g.MapGet("Contest/extendedmap/contestrequest/{contestRequestId:long}", (long contestRequestId) => WithRequest(s, contestRequestId, r => Api.Json(s.Extended(r))));
            g.MapGet("Contest/updatedextendedmaps/user/{userId:long}/lastupdated", (long userId, string timeStamp) => CoreApi.WithUser(s, userId, u =>
            {
                var since = DateTime.TryParse(timeStamp, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out var t) ? t : DateTime.MinValue;
                return Api.Json(s.Requests.Values.Where(r => r.UserId == u.Id && r.Updated > since).Select(s.Extended).ToList());
            }));
            g.MapGet("Contest/Events/ContestRequest/{contestRequestId:long}", (long contestRequestId) => WithRequest(s, contestRequestId, r => Api.Json(s.ContestEvents(r))));
            g.MapGet("Contest/GetEditCost/contestrequest/{contestRequestId:long}", (long contestRequestId) => WithRequest(s, contestRequestId, r => Api.Json(s.EditCost(r))));
            g.MapPut("Contest/Charge/User/{userId:long}/ContestRequest/{contestRequestId:long}", (long userId, long contestRequestId) => CoreApi.WithUser(s, userId, u =>
            {
                var r = s.Request(contestRequestId);
                if (r == null || r.UserId != u.Id || !s.CanEditDeck(r))
                    return Api.Fail("no deck to change");
                if (!s.Spend(u, 0, s.EditCost(r)))
                    return Api.Fail("not enough diamonds");
                r.LineUpEditCount++;
                r.Updated = DateTime.UtcNow;
                return Results.Ok();
            }));

            g.MapGet("Contest/ScheduledCombinations/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(Open(s).Select(c => s.Scheduled(c, u)).ToList())));
            g.MapGet("Contest/ScheduledCombinations/{userId:long}/{gameDayId:long}", (long userId, long gameDayId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(Open(s).Where(c => s.DayOf(c.StartDate)?.Id == gameDayId).Select(c => s.Scheduled(c, u)).ToList())));

            g.MapGet("Contest/virtual/status/{userId:long}", (long userId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(s.Seed.Trainings.Select(t => s.TrainingStatus(u, t)).ToList())));
            // Whether the user may start the training of this contest type now.
            g.MapGet("Contest/virtual/status/{userId:long}/{contestId:long}", (long userId, long contestId) => CoreApi.WithUser(s, userId, u =>
            {
                var t = s.Seed.Trainings.FirstOrDefault(x => x.ContestTypeId == contestId);
                var status = t == null ? null : s.TrainingStatus(u, t);
                return Api.Json(status != null && !status.IsLocked && !status.IsInCooldown && !status.WaitingNextDay);
            }));
            g.MapGet("Contest/virtual/events/combination/{combinationId:long}", (long combinationId) =>
            {
                lock (s.Sync)
                    return Api.Json(s.Combination(combinationId)?.Events);
            });
            g.MapPost("Contest/virtual/start/combination/{combinationId:long}", (long combinationId) => Start(s, combinationId));
            g.MapPost("Contest/virtual/run/combination/{combinationId:long}", (long combinationId) => Start(s, combinationId));
        }

        private static IResult Start(State s, long combinationId)
        {
            lock (s.Sync)
                return Api.Done(s.StartTraining(combinationId), "no such training");
        }

        /// <summary>Combinations to join or follow: not trainings, not ended or cancelled.</summary>
        private static IEnumerable<Combination> Open(State s) =>
            s.Combinations.Values.Where(c => !c.IsTraining && c.Status != CombinationStatus.Ended && c.Status != CombinationStatus.Cancelled).OrderBy(c => c.StartDate);

        private static IResult WithRequest(State s, long contestRequestId, Func<ContestRequest, IResult> work)
        {
            lock (s.Sync)
            {
                var r = s.Request(contestRequestId);
                return r == null ? Results.NotFound() : work(r);
            }
        }
    }
}
