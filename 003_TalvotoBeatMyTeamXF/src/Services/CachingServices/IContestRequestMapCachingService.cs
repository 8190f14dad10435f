/*
 * Contract for a cache of ContestRequestExtendedMap items. Because it extends IBaseCachingService,
 * it also includes ClearAll. Writes and lookups by id are asynchronous, while Get with a predicate
 * returns matches synchronously. Removal works per item or by predicate, Sync takes one contest
 * request id and returns a bool, and Pause takes a flag.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.XF.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IContestRequestMapCachingService: IBaseCachingService
    {
        Task Init();

        Task AddOrUpdate(ContestRequestExtendedMap map);

        Task AddOrUpdate(IEnumerable<ContestRequestExtendedMap> maps);

        Task Remove(ContestRequestExtendedMap map);

        /// <summary>
        /// Takes Predicate&lt;T&gt;, while Get takes Func&lt;T, bool&gt;. A lambda works for
        /// either, but a delegate already held as one type does not convert to the other.
        /// </summary>
        Task Remove(Predicate<ContestRequestExtendedMap> predicate);

        Task<ContestRequestMapCachingModel> Load();

        IEnumerable<ContestRequestExtendedMap> Get(Func<ContestRequestExtendedMap, bool> predicate);

        Task<ContestRequestExtendedMap> Search(long Id);

        Task<bool> Sync(long contestRequestId);

        void Pause(bool isPause);
    }
}
