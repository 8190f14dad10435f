/*
 * Holds extended contest request maps in a plain in-memory list that is never persisted, and lets
 * callers replace the cards or boosters of a cached entry. Lookups match ContestRequestId and take
 * the first hit.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class ExtendedMapCachingService : IExtendedMapCachingService
    {
        List<ContestRequestExtendedMap> cachedContestRequestExtendedMapList;
        public ExtendedMapCachingService()
        {
            if (cachedContestRequestExtendedMapList == null)
                cachedContestRequestExtendedMapList = new List<ContestRequestExtendedMap>();
        }

        public ContestRequestExtendedMap Get(long contestRequestId)
        {
            // Returns null when no entry has this ContestRequestId.
            return cachedContestRequestExtendedMapList.Where(c => c.ContestRequestId == contestRequestId).FirstOrDefault();
        }
        public void UpdateContestCards(long contestrequestId, List<ContestCards> updatedItems)
        {
            var contestRequestExtendedMapItem = Get(contestrequestId);
            if (contestRequestExtendedMapItem != null)
            {
                // Assigns onto the cached object itself, so anyone holding that reference sees the
                // new list; an unknown id is silently ignored.
                contestRequestExtendedMapItem.ContestCards = updatedItems;
            }

        }
        public void UpdateBoosters(long contestrequestId, List<ContestBoosters> updatedItems)
        {
            var contestRequestExtendedMapItem = Get(contestrequestId);
            if (contestRequestExtendedMapItem != null)
            {
                contestRequestExtendedMapItem.ContestBoosters = updatedItems;
            }

        }

        public async Task ClearAll()
        {
            // Swaps in a new empty list; objects already handed out keep their data.
            cachedContestRequestExtendedMapList = new List<ContestRequestExtendedMap>();
        }
    }
}
