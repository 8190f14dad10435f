/*
 * Contract for cached inventory packs, observable through IObservableCachingService and clearable
 * through IBaseCachingService. Besides a whole Refresh and the by-id AddNew, Update and Remove, it
 * has CheckNewPacksByPackType, which takes a pack type id.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public interface IInventoryPacksCachingService : IObservableCachingService<InventoryPackDto>, IBaseCachingService
    {
        bool Initialized { get; set; }
        Task Init();

        IEnumerable<InventoryPackDto> Get();

        Task CheckNewPacksByPackType(long packTypeId);

        Task Refresh();
        Task AddNew(long id);

        Task Update(long id);

        Task Remove(long id);
        
    }
}
