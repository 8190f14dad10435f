/*
 * Contract for getting one ContestRequestExtendedMap by contest request id and passing it updated
 * lists of boosters or cards; ClearAll comes from IBaseCachingService.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IExtendedMapCachingService : IBaseCachingService
    {
        ContestRequestExtendedMap Get(long contestRequestId);

        void UpdateBoosters(long contestrequestId, List<ContestBoosters> updatedItems);

        void UpdateContestCards(long contestrequestId, List<ContestCards> updatedItems);
    }
}
