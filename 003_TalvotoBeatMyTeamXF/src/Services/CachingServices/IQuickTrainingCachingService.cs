/*
 * Contract for cached VirtualContestEventsDto entries keyed by combination id. GetAllCached
 * returns the cached entries synchronously, and CacheClientSettings takes QuickTrainingClientInfo
 * for a combination and returns an entry.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IQuickTrainingCachingService: IBaseCachingService
    {
        IEnumerable<VirtualContestEventsDto> GetAllCached();

        Task<VirtualContestEventsDto> GetAsync(long combinationId);
        Task<VirtualContestEventsDto> CacheClientSettings(long combinationId, QuickTrainingClientInfo clientInfo);

    }
}
