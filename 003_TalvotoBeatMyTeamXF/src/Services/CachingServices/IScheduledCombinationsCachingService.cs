/*
 * Contract for cached ScheduledCombinationDto items behind Init. MarkCombinationJoined
 * synchronously takes a combination id together with its contest request id.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IScheduledCombinationsCachingService: IBaseCachingService
    {
        bool Initialized { get; set; }

        Task Init();

        IEnumerable<ScheduledCombinationDto> Get();

        void MarkCombinationJoined(long combinationId, long contestRequestId);
    }
}
