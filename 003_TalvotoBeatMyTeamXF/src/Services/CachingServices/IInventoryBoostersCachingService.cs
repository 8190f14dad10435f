/*
 * Contract for cached inventory boosters. It combines IObservableCachingService, which provides
 * refresh, add, update and remove callbacks, with the ClearAll of IBaseCachingService. Changes are
 * requested by id, and GetBoosterTypes returns BoosterDto items rather than inventory entries.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IInventoryBoostersCachingService : IObservableCachingService<InventoryBoosterDto>, IBaseCachingService
    {
        bool Initialized { get; set; }
        Task Init();

        IEnumerable<InventoryBoosterDto> Get();
        IEnumerable<BoosterDto> GetBoosterTypes();

        Task Refresh();
        Task AddNew(long id);
        Task Update(long id);
        Task Remove(long id);
        
    }
}
