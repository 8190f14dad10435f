/*
 * Turns a cached quick-training contest into events on the device's local clock. Initiate loads
 * the contest by combination id and caches client start and end times chosen by the request
 * status. It then maps goals and status events against those times and splits them at one captured
 * "now". Events already due go back to the caller, while later ones get their remaining seconds
 * and go to QuickTrainingProcessorQueue, whose timers publish them. Any failure goes to telemetry
 * and yields null.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.ContestService.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class QuickTrainingProcessorService : IQuickTrainingProcessorService
    {
        /// <summary>
        /// Each service owns its own queue, but the queue's timer list is static and shared by all
        /// queues.
        /// </summary>
        private readonly QuickTrainingProcessorQueue _queue;
        private readonly ITelemetryService _telemetryService;

        private readonly IQuickTrainingCachingService _contestService;

        public QuickTrainingProcessorService(IQuickTrainingCachingService contestService, ITelemetryService telemetryService)
        {
            _queue = new QuickTrainingProcessorQueue();
            _contestService = contestService;
            _telemetryService = telemetryService;
        }

        /// <summary>
        /// Disposing the queue disposes the timers that are still pending, so scheduled events that
        /// have not fired are not published.
        /// </summary>
        public void Dispose()
        {
            _queue.Dispose();
            GC.SuppressFinalize(this);
        }

        public async Task<List<VirtualContestEventModel>> Initiate(long combinationId, long userId, QuickTrainingRequestStatus trainingRequestStatus)
        {
            try
            {
                // Captured once so the past/future split and every ProcessSecond use the same
                // instant. For a New request it is also the client start time, so the game-started
                // event falls on the "already due" side.
                var currentTime = DateTime.Now;
                var oldEvents = new List<VirtualContestEventModel>();
                var allEvents = new List<VirtualContestMatchEvent>();
                var goals = new List<VirtualContestGoalEvent>();
                var vConEvents = await _contestService.GetAsync(combinationId);
                // A missing cache entry becomes an exception, which the catch below reports and
                // turns into a null result.
                if (vConEvents == null)
                {
                    throw new Exception(string.Format("There is no event for started contest with combinationId = {0}", combinationId));
                }

                switch (trainingRequestStatus)
                {
                    case QuickTrainingRequestStatus.New:
                        vConEvents = await SetQuickTrainingClientInfo(currentTime, vConEvents);
                        break;
                    // Resumes with the cached start and end when they exist; otherwise it rebuilds
                    // them from the server's virtual start in local time, with a freshly derived
                    // end.
                    case QuickTrainingRequestStatus.Started:
                        if (vConEvents.ClientInfo == null)
                        {
                            vConEvents = await SetQuickTrainingClientInfo(vConEvents.VirtualStartTimeUtc.ToLocalTime(), vConEvents);
                        }
                        else
                        {
                            vConEvents = await SetQuickTrainingClientInfo(vConEvents.ClientInfo.ContestStartTime, vConEvents, vConEvents.ClientInfo.ContestEndDate);
                        }
                        break;
                    case QuickTrainingRequestStatus.Ended:
                        // An ended contest resets its start to the server's virtual start in local
                        // time, with a derived end.
                        vConEvents = await SetQuickTrainingClientInfo(vConEvents.VirtualStartTimeUtc.ToLocalTime(), vConEvents);
                        break;
                }

                // The user wins if their Gp summed over all goals is in the group with the highest
                // total, so a tie for first counts as a win. For example, user 5 with 3+2=5 and a
                // bot with 5 both lead, giving true. With no goals, or Goals null, the chain ends
                // in null and the result is false.
                var isUserWon = vConEvents.Goals?.SelectMany(ss => ss.ScorerUsersAndBots).GroupBy(s=>s.UserOrBotId).Select(tt => new { TotalGp = tt.Sum(cs => cs.Gp), UserId = tt.Key }).GroupBy(tgp => tgp.TotalGp).OrderByDescending(tg => tg.Key).ToList().FirstOrDefault()?.Where(s => s.UserId == userId).FirstOrDefault() != null;
                // MapGoals yields null when the DTO has no goal list, hence the check.
                var goalEvents = MapGoals(vConEvents);
                if (goalEvents != null)
                {
                    goals.AddRange(goalEvents);
                }

                var contestStatusEvents = MapContestStatusEvents(vConEvents);
                // The game-started status event goes first in the returned list, whatever its
                // time.
                oldEvents.Add(contestStatusEvents.Where(cce => cce.ContestStatus == VirtualContestStatuses.GameStarted).FirstOrDefault());
                // An ended contest returns every goal at once and schedules nothing; the start
                // event added above is not included.
                if (trainingRequestStatus == QuickTrainingRequestStatus.Ended)
                {
                    var endedEvents = new List<VirtualContestEventModel>();
                    if (goals != null && goals.Any())
                    {
                        endedEvents.AddRange(goals);
                    }
                    return endedEvents;
                }
                if (allEvents != null && allEvents.Any())
                {
                    oldEvents.AddRange(allEvents.Where(e => e.LocalProcessTime <= currentTime));
                }

                if (goals != null && goals.Any())
                {
                    // Goals whose local time has passed are returned for immediate display instead
                    // of being scheduled.
                    oldEvents.AddRange(goals.Where(e => e.LocalProcessTime <= currentTime));
                }

                foreach (var allEvent in allEvents.Where(e => e.LocalProcessTime > currentTime).OrderBy(o => o.LocalProcessTime))
                {
                    allEvent.ProcessSecond = (int)(allEvent.LocalProcessTime - currentTime).TotalSeconds;
                    _queue.Enqueue(allEvent);
                }

                // Each later goal's ProcessSecond is overwritten with the whole seconds left until
                // it is due, truncated: due at 12:00:07.8 with now 12:00:00 gives 7. The ordering
                // only sets the enqueue order, because every timer runs on its own.
                foreach (var goalEvent in goals.Where(e => e.LocalProcessTime > currentTime).OrderBy(o => o.LocalProcessTime))
                {
                    goalEvent.ProcessSecond = (int)(goalEvent.LocalProcessTime - currentTime).TotalSeconds;
                    _queue.Enqueue(goalEvent);
                }

                // Only status events still in the future get IsWon and a timer. Past status events
                // other than game-started are neither scheduled nor returned.
                foreach (var contestStatusEvent in contestStatusEvents?.Where(e => e.LocalProcessTime > currentTime).OrderBy(o => o.LocalProcessTime))
                {
                    contestStatusEvent.ProcessSecond = (int)(contestStatusEvent.LocalProcessTime - currentTime).TotalSeconds;
                    contestStatusEvent.IsWon = isUserWon;
                    _queue.Enqueue(contestStatusEvent);
                }

                return oldEvents;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                return null;
            }
        }
        /// <summary>
        /// Derives the client end as the start plus the contest's total seconds plus 10; for
        /// example, a start of 12:00:00 with 300 seconds gives 12:05:10. The DTO that
        /// CacheClientSettings returns replaces the caller's copy.
        /// </summary>
        private async Task<VirtualContestEventsDto> SetQuickTrainingClientInfo(DateTime contestStartTime, VirtualContestEventsDto vConEvents)
        {
            vConEvents = await _contestService.CacheClientSettings(vConEvents.CombinationId, new QuickTrainingClientInfo
            {
                ContestStartTime = contestStartTime,
                ContestEndDate = contestStartTime.AddSeconds(vConEvents.VirtualContestTotalTimeInSeconds).AddSeconds(10)
            });
            return vConEvents;
        }

        /// <summary>
        /// Keeps a previously cached end time unchanged, so a resumed contest keeps its end.
        /// </summary>
        private async Task<VirtualContestEventsDto> SetQuickTrainingClientInfo(DateTime contestStartTime, VirtualContestEventsDto vConEvents, DateTime contestEndTime)
        {
            vConEvents = await _contestService.CacheClientSettings(vConEvents.CombinationId, new QuickTrainingClientInfo
            {
                ContestStartTime = contestStartTime,
                ContestEndDate = contestEndTime
            });
            return vConEvents;
        }

        /// <summary>
        /// Each goal's local time is the client start plus its offset in seconds. ProcessSecond
        /// starts as that offset, and Initiate overwrites it for the goals it schedules. Returns
        /// null when the DTO has no goals.
        /// </summary>
        private List<VirtualContestGoalEvent> MapGoals(VirtualContestEventsDto virtualContestEventsDto)
        {
            var goals = virtualContestEventsDto.Goals?.Select(gs => new VirtualContestGoalEvent
            {
                TempId = Guid.NewGuid(),
                VirtualGoalId = gs.VirtualGoalId,
                ProcessSecond = gs.EventProcessTimeInSeconds,
                ServerSideStartTimeUtc = virtualContestEventsDto.VirtualStartTimeUtc,
                CombinationId = virtualContestEventsDto.CombinationId,
                ContestId = virtualContestEventsDto.ContestId,
                ExtraMatchMinute = gs.ExtraMatchMinute,
                MatchId = gs.MatchId,
                MatchMinute = gs.MatchMinute,
                PersonId = gs.PersonId,
                PersonName = gs.PersonName,
                LocalProcessTime = virtualContestEventsDto.ClientInfo.ContestStartTime.AddSeconds(gs.EventProcessTimeInSeconds),
                TeamId = gs.TeamId,
                VirtualMatchEventType = VirtualMatchEventTypes.Goal,
                GoalMinute = gs.GoalMinute,
                VirtualContestDurationSecond = virtualContestEventsDto.VirtualContestTotalTimeInSeconds,
                ScorerUsersAndBots = gs.ScorerUsersAndBots.Select(s => new VirtualContestGoalEventScorrers
                {
                    Gp = s.Gp,
                    UserOrBotId = s.UserOrBotId,
                    DeckCardId = s.DeckCardId,
                    InventoryCardId = s.InventoryCardId,
                }).ToList(),
                HomeTeamScore = gs.HomeTeamScore,
                AwayTeamScore = gs.AwayTeamScore,
                ClientSideContestStartDate = virtualContestEventsDto.ClientInfo.ContestStartTime,
                ClientSideContestEndDate = virtualContestEventsDto.ClientInfo.ContestEndDate
            }).ToList();
            return goals;
        }

        /// <summary>
        /// GameStarted events are placed at the client start time and every other status at the
        /// client end date. Returns null when the DTO has no status events.
        /// </summary>
        private List<VirtualContestStatusEvent> MapContestStatusEvents(VirtualContestEventsDto virtualContestEventsDto)
        {
            return virtualContestEventsDto.ContestStatusEvents?.Select(ce=> new VirtualContestStatusEvent
            {
                TempId = Guid.NewGuid(),
                ProcessSecond = ce.EventProcessTimeInSeconds,
                ServerSideStartTimeUtc = virtualContestEventsDto.VirtualStartTimeUtc,
                CombinationId = virtualContestEventsDto.CombinationId,
                ContestId = virtualContestEventsDto.ContestId,
                LocalProcessTime = ce.VirtualContestStatus == API.DTOs.ContestService.Enums.VirtualContestStatuses.GameStarted ? virtualContestEventsDto.ClientInfo.ContestStartTime : virtualContestEventsDto.ClientInfo.ContestEndDate,
                ContestStatus = ce.VirtualContestStatus,
                VirtualContestDurationSecond = virtualContestEventsDto.VirtualContestTotalTimeInSeconds,
                ClientSideContestStartDate = virtualContestEventsDto.ClientInfo.ContestStartTime,
                ClientSideContestEndDate = virtualContestEventsDto.ClientInfo.ContestEndDate
            }).ToList();
        }
    }
}
