/*
 * Keeps an in-memory list of virtual contest events, filled on demand from IContestService by
 * combination id. GetAsync returns the first cached entry for an id or fetches it.
 * CacheClientSettings goes through GetAsync and then sets ClientInfo on that same cached object,
 * so later reads see the change. Nothing expires entries; only ClearAll empties the cache.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class QuickTrainingCachingService : IQuickTrainingCachingService
    {

        private readonly IContestService contestService;

        public List<VirtualContestEventsDto> CachedList { get; private set; }

        public QuickTrainingCachingService(IContestService contestService)
        {
            this.contestService = contestService;
            CachedList = new List<VirtualContestEventsDto>();
        }

        /// <summary>
        /// Returns the live list, not a copy, so callers see later additions.
        /// </summary>
        public IEnumerable<VirtualContestEventsDto> GetAllCached()
        {
            return CachedList;
        }

        public async Task ClearAll()
        {
            // Replaces the list instead of clearing it, so a list already returned by GetAllCached
            // keeps its old entries; with no await, the task completes synchronously.
            CachedList = new List<VirtualContestEventsDto>();
        }

        public async Task<VirtualContestEventsDto> GetAsync(long combinationId)
        {
            var virtualContest = CachedList?.Where(c => c.CombinationId == combinationId)
                                            .FirstOrDefault();

            if (virtualContest is null)
            {
                // get from api
                var apiVirtual = await contestService.GetVirtualContestEvents(combinationId);
                // Only a non-null result is added, so a null result is not cached and is
                // fetched again on the next miss.
                if (apiVirtual != null)
                    CachedList.Add(apiVirtual);

                // Null when the API has nothing for this id.
                return apiVirtual;
            }

            return virtualContest;
        }

        public async Task<VirtualContestEventsDto> CacheClientSettings(long combinationId,
                                                                       QuickTrainingClientInfo clientInfo)
        {
            // first get virtual contest with the given combination id
            var virtualContest = await GetAsync(combinationId);

            // update the client info
            if (virtualContest != null)
                virtualContest.ClientInfo = clientInfo;

            return virtualContest;
        }
    }
}
