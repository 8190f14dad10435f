/*
 * Refreshes the cached leaderboard of one contest when told that it changed. It fetches the
 * current user's contest leaderboard and turns each entry into a ContestLeaderboardEntry with a
 * medal id for the top three. It then stores the list on the cached contest map and broadcasts it
 * through MessagingCenter. Failures are reported to telemetry rather than thrown.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism;
using Prism.Ioc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Talvoto.BeatMyTeam.XF.Services
{
#pragma warning disable CS3009 // Base type is not CLS-compliant
    public class LeaderboardHandlingService : ILeaderboardHandlingService
#pragma warning restore CS3009 // Base type is not CLS-compliant
    {
        private readonly IContestRequestMapCachingService _contestRequestMapCachingService;
        private readonly ILeaderboardService _leaderboardService;

#pragma warning disable CS3003 // Type is not CLS-compliant
        public LeaderboardHandlingService(IContestRequestMapCachingService contestRequestMapCachingService, ILeaderboardService leaderboardService)
#pragma warning restore CS3003 // Type is not CLS-compliant
        {
            _contestRequestMapCachingService = contestRequestMapCachingService;
            _leaderboardService = leaderboardService;
        }

        /// <summary>
        /// A contestId that isn't a whole number, or a contest with no cached map, does nothing.
        /// The leaderboard is fetched only for contests already in the cache.
        /// </summary>
        public async Task ContestLeaderboardUpdated(string contestId)
        {
            try
            {
                if (long.TryParse(contestId, out long parsedContestId))
                {
                    var cachedMap = _contestRequestMapCachingService.Get(c => c.ContestId == parsedContestId).FirstOrDefault();

                    if (cachedMap != null)
                    {
                        var leaderboardData = await _leaderboardService.Get(LeaderboardUpdateType.ContestLeaderboard, parsedContestId, Settings.UserInfo.Id);

                        // A null response is reported as an exception carrying the user id. A
                        // response with no entries leaves the cache as it is and sends nothing.
                        if (leaderboardData != null)
                        {
                            if (leaderboardData.LeaderboardEntry != null)
                            {
                                // MedalTypeId is 0 for rank 1, 1 for rank 2 and 2 for rank 3, but
                                // only when Value is above zero. Every other entry, including a
                                // top-three entry with a Value of 0, gets no medal id (null).
                                var contestLeaderboard = leaderboardData.LeaderboardEntry
                                    .Select(dto => new ContestLeaderboardEntry()
                                    {
                                        BoosterUsed = dto.BoosterUsed,
                                        Goals = dto.Goals,
                                        ImageUrl = dto.ImageUrl,
                                        UserId = dto.UserId,
                                        UserName = dto.UserName,
                                        Value = dto.Value,
                                        Rank = dto.Rank,
                                        MedalTypeId = ((dto.Rank == 1 && dto.Value > 0) ? (int?)0 :
                                        (dto.Rank == 2 && dto.Value > 0) ? (int?)1 :
                                        (dto.Rank == 3 && dto.Value > 0) ? (int?)2 : (int?)null)
                                    })
                                    .ToList();

                                // The map is updated in the cache before the message is sent, so
                                // listeners that read the cache see the new list. For example, an
                                // entry with Rank 2 and Value 40 is stored with MedalTypeId 1.
                                cachedMap.ContestLeaderboard = contestLeaderboard;

                                await _contestRequestMapCachingService.AddOrUpdate(cachedMap);

                                MessagingCenter.Send<object, List<ContestLeaderboardEntry>>(this, MessagingEvents.ContestLeaderboardUpdated, contestLeaderboard);
                            }
                        }
                        else
                        {
                            var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                            telemetryService.TrackException(new Exception($"_leaderboardService.Get is null for ContestLeaderboardUpdated userId : {Settings.UserInfo.Id}"));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Telemetry is resolved from the container here; it is not one of the
                // constructor's dependencies.
                var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                telemetryService.TrackException(e);
            }
        }
    }
}
