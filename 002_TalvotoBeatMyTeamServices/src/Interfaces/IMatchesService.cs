/*
 * Lists matches for a combination id and the events of one match id, both asynchronously.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface IMatchesService
    {
        Task<IEnumerable<MatchEventDto>> GetEvents(long matchId);
        Task<IEnumerable<MatchDto>> Get(long combinationId);
    }
}
