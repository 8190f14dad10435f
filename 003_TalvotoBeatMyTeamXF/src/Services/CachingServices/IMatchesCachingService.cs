/*
 * Contract for a match cache that is read by match id for events and by combination id for
 * matches. It is updated synchronously from the SignalR MatchEvent and MatchState models.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.XF.SignalR.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IMatchesCachingService
    {
        Task<IEnumerable<MatchEventDto>> GetEvents(long matchId);

        Task<IEnumerable<MatchDto>> Get(long combinationId);

        void UpdateMatchEvents(MatchEvent model);

        void UpdateMatchState(MatchState obj);

        /// <summary>
        /// ClearAll is declared here directly because this interface does not extend
        /// IBaseCachingService.
        /// </summary>
        Task ClearAll();
    }
}
