// Stand-in for the game's server: the routes under /adsapi. A rewarded ad is opened
// (Initialize) and, once watched, completed: the server hands over its reward and answers with
// the payload for the ad's type.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;

namespace Talvoto.BeatMyTeam.Server.Routes
{
    public static class AdsApi
    {
        public static void Map(WebApplication app, State s)
        {
            var g = app.MapGroup("/adsapi");

            g.MapGet("Main/AdTypes/provider/{adProviderTypeId:long}/user/{userId:long}", (long adProviderTypeId, long userId) => CoreApi.WithUser(s, userId, u =>
                Api.Json(s.Seed.Ads.Select(ad => new AdDto
                {
                    AdId = ad.AdId, AdType = ad.AdType, Multiplier = ad.Multiplier, Amount = ad.Amount, DailyCap = ad.DailyCap,
                    RemainingRequests = Remaining(u, ad), Date = State.Today
                }).ToList())));
            g.MapPost("Main/Initialize", async (HttpRequest request) =>
            {
                var dto = await Api.Read<CreateAdRequestDto>(request);
                return CoreApi.WithUser(s, dto?.UserId, u =>
                {
                    var ad = s.Seed.Ads.FirstOrDefault(a => a.AdId == dto.AdId);
                    if (ad == null || Remaining(u, ad) <= 0)
                        return Api.Fail("no ad left today");
                    var adRequest = new AdRequest { Id = s.NextId(), UserId = u.Id, Ad = ad, ExternalAdId = dto.ExternalAdId, ReferenceId = dto.AdReferanceId, Status = AdRequestStatus.Init };
                    s.AdRequests[adRequest.Id] = adRequest;
                    return Api.Json(adRequest.Id);
                });
            });
            g.MapPost("Main/Complete/{id:long}", (long id) => Complete(s, r => r.Id == id));
            g.MapPost("Main/Complete/externalad/{externalAdId}", (string externalAdId) => Complete(s, r => r.ExternalAdId == externalAdId));
        }

        private static int Remaining(User u, AdDto ad)
        {
            if (u.AdDay != State.Today)
            {
                u.AdDay = State.Today;
                u.AdsUsed.Clear();
            }
            return ad.DailyCap - u.AdsUsed.GetValueOrDefault(ad.AdId);
        }

        private static IResult Complete(State s, Func<AdRequest, bool> which)
        {
            lock (s.Sync)
            {
                var r = s.AdRequests.Values.FirstOrDefault(which);
                if (r == null)
                    return Results.NotFound();
                var u = s.Users[r.UserId];
                if (r.Status != AdRequestStatus.Init || Remaining(u, r.Ad) <= 0)
                    return Api.Json(new AdResponse { Status = AdRequestStatus.Failed, Message = "already completed", AdId = r.Ad.AdId, AdType = r.Ad.AdType });
                r.Status = AdRequestStatus.Completed;
                u.AdsUsed[r.Ad.AdId] = u.AdsUsed.GetValueOrDefault(r.Ad.AdId) + 1;
                return Api.Json(new AdResponse { Status = AdRequestStatus.Completed, Message = "OK", AdId = r.Ad.AdId, AdType = RewardOf(r.Ad.AdType), Payload = Reward(s, u, r) });
            }
        }

        /// <summary>
        /// The reward an ad of the catalogue grants, named as the app reads a completed ad's payload:
        /// the catalogue names some ads after the screen that offers them (a training unlock, a pack's
        /// instant open, a mission skip, the winnings video).
        /// </summary>
        private static AdType RewardOf(AdType type) => type switch
        {
            AdType.ContestRewardBoost or AdType.Video => AdType.Multiplier,
            AdType.Opening_Pack => AdType.PackCardsIncrease,
            AdType.VContestOpenContest => AdType.TrainingCooldownSkip,
            AdType.PackOpeningTimerSkip or AdType.BoosterOpeningTimerSkip => AdType.PackOpeningCooldown,
            AdType.FreePackOpeningTimerSkip or AdType.PackOpeningInstant => AdType.FreePackOpeningCooldown,
            AdType.MinigameMission => AdType.FreeActiveMissionRefresh,
            _ => type
        };

        /// <summary>Hands over the ad's reward; the reference id names what it applies to.</summary>
        private static string Reward(State s, User u, AdRequest r)
        {
            object payload = null;
            switch (RewardOf(r.Ad.AdType))
            {
                case AdType.Multiplier:
                    var entry = s.Request(r.ReferenceId);
                    payload = new ContestRewardMultiplierResponse
                    {
                        ContestRequestId = r.ReferenceId,
                        Prizes = entry == null || entry.UserId != u.Id ? new List<PrizeWinningResultDto>()
                            : entry.Prizes.SelectMany(p => s.Grant(u, p.Type, p.Quantity * Math.Max(1, (r.Ad.Multiplier ?? 2) - 1))).ToList()
                    };
                    break;
                case AdType.PackCardsIncrease:
                    var pool = s.PersonsOf(u.FavoriteCompetitionId).ToList();
                    var cards = new List<CardDto>();
                    for (var i = 0; i < (r.Ad.Amount ?? 1) && pool.Count > 0; i++)
                    {
                        var (item, isNew) = s.AddPerson(u, pool[s.Rng.Next(pool.Count)]);
                        cards.Add(new CardDto { Type = CardDto.CardType.Person, Quantity = 1, Person = item.Person, InventoryPersonDetails = item, IsNew = isNew });
                    }
                    payload = new PackCardsIncreaseResponse { PackId = r.ReferenceId, Cards = cards };
                    break;
                case AdType.TrainingCooldownSkip:
                    foreach (var use in u.Trainings.Where(t => t.Key == r.ReferenceId))
                        use.Value.CooldownUntil = null;
                    payload = new TrainingCooldownSkipResponse { ContestTypeId = r.ReferenceId };
                    break;
                case AdType.PackOpeningCooldown:
                case AdType.FreePackOpeningCooldown:
                    var pack = u.PackInventory.FirstOrDefault(p => p.Id == r.ReferenceId);
                    if (pack != null)
                        pack.UnlockDate = null;
                    payload = new PackOpeningTimerSkipResponse { PackId = r.ReferenceId, IsFreePack = RewardOf(r.Ad.AdType) == AdType.FreePackOpeningCooldown };
                    break;
                case AdType.FreeDiamonds:
                case AdType.FreeCoins:
                    var diamonds = r.Ad.AdType == AdType.FreeDiamonds;
                    s.Grant(u, diamonds ? PrizeType.Hc : PrizeType.Sc, r.Ad.Amount ?? 0);
                    // The shop's ad tile stands for a shop pack: its id is the reference.
                    payload = new FreeCurrencyResponse { CurrencyPackId = r.ReferenceId, CurrencyTypeId = (long)(diamonds ? Currency.Diamond : Currency.Coin), Amount = r.Ad.Amount ?? 0 };
                    break;
                case AdType.FreeActiveMissionRefresh:
                    var mission = u.Missions.FirstOrDefault(m => m.Dto.Id == r.ReferenceId && m.Dto.State == MissionStates.Active);
                    if (mission != null)
                        mission.Dto.State = MissionStates.Abondoned;
                    payload = new FreeActiveMissionRefreshResponse { UserMissionId = r.ReferenceId };
                    break;
            }
            return payload == null ? null : JsonConvert.SerializeObject(payload);
        }
    }
}
