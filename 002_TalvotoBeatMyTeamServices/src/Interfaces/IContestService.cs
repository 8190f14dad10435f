/*
 * Async contest-request operations: saving and joining with untyped models, running and starting
 * by combination id, and reading requests, events, decks, edit cost and scheduled combinations by
 * request, user or game day id.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IContestService
    {
        /// <summary>
        /// SaveDeck and Join take object, so any argument compiles. The shape the implementation
        /// needs cannot be seen from this signature.
        /// </summary>
        Task<ContestRequestMap> SaveDeck(object model);
        Task<bool> RunVirtual(long combinationId);
        Task<bool> StartVirtual(long combinationId);
        Task<ContestRequestExtendedMap> Join(object model);
        Task<ContestRequestMap> Get(long contestRequestId);
        Task<ContestRequestExtendedMap> GetExtended(long contestRequestId);
        /// <summary>
        /// With one long argument, GetExtended resolves to the single-request overload above.
        /// Adding a DateTime selects this one, which returns a sequence for the user.
        /// </summary>
        Task<IEnumerable<ContestRequestExtendedMap>> GetExtended(long userId, System.DateTime timeStamp);
        Task<ContestRequestMap> GetEvents(long contestRequestId);
        Task<bool> GetVirtualStatus(long userId, long contestId);
        Task<IEnumerable<VirtualContestStatusesDto>> GetVirtuals(long userId);
        Task<IEnumerable<ContestEventsDto>> ContestEvents(long contestRequestId);
        Task<VirtualContestEventsDto> GetVirtualContestEvents(long contestRequestId);
        Task<IEnumerable<ScheduledCombinationDto>> GameDay(long gameDayId, long userId);
        Task<IEnumerable<ScheduledCombinationDto>> GetScheduledCominations(long userId);
        Task<IEnumerable<ContestDeckDto>> GetContestDeckWithScores(long contestRequestId);
        Task<int> GetEditCost(long contestRequestId);
        Task<bool> ChargeLineUpChange(long userId, long contestRequestId);
    }
}
