/*
 * Contract for the cached inventory of persons, observable and clearable like the booster and pack
 * caches. It adds paging, predicate filtering, refresh by one id or by an id list, adding persons
 * from pack cards, and queries for players by team ids and competition and for coaches by
 * competition.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IInventoryPersonsCachingService: IObservableCachingService<InventoryPersonDto>, IBaseCachingService
    {
        bool Initialized { get; set; }

        IEnumerable<InventoryPersonDto> Get();

        /// <summary>
        /// take comes before skip, and skip defaults to 0, so Get(20) asks for the first 20
        /// entries.
        /// </summary>
        IEnumerable<InventoryPersonDto> Get(int take, int skip = 0);

        IEnumerable<InventoryPersonDto> GetByFilter(System.Func<InventoryPersonDto, bool> predicate);

        public Task<InventoryPersonDto> Refresh(long id);

        public Task<List<InventoryPersonDto>> Refresh(List<long> ids);

        Task AddNewPersonsFromPack(List<CardDto> cards);

        Task Init();

        /// <summary>
        /// GetPlayers and GetPlayersCount take the same parameters, and both default
        /// hasDynamicPlayerPool to false.
        /// </summary>
        IEnumerable<InventoryPersonDto> GetPlayers(long[] teamIds, long competitionId, bool hasDynamicPlayerPool = false);

        int GetPlayersCount(long[] teamIds, long competitionId, bool hasDynamicPlayerPool = false);

        IEnumerable<InventoryPersonDto> GetCoaches(long competitionId);

        Task Refresh();
        Task AddNew(long id);

        Task Update(long id);

        Task Remove(long id);

        /// <summary>
        /// The only synchronous add; it takes a ready InventoryPersonDto, while the Task-returning
        /// AddNew takes an id.
        /// </summary>
        void AddNew(InventoryPersonDto person);
    }
}
