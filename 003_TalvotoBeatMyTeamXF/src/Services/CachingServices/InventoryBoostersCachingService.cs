/*
 * Keeps the booster type catalogue and the current user's inventory boosters in memory and tells
 * subscribers of the observable base class about each change. Init fills both from the inventory
 * service; Refresh, AddNew, Update and Remove then keep the inventory list in step and call the
 * matching Notify method. Entries are matched by Id, and a replaced entry moves to the end of the
 * list.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class InventoryBoostersCachingService : BaseObservableCachingService<InventoryBoosterDto>, IInventoryBoostersCachingService
    {
        public List<InventoryBoosterDto> CachedList { get; private set; }
        public IEnumerable<BoosterDto> CachedBoosterTypes { get; private set; }

        public bool Initialized { get; set; }
        private readonly IInventoryService inventoryService;

        public InventoryBoostersCachingService(IInventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        public async Task ClearAll()
        {
            this.CachedList = new List<InventoryBoosterDto>();
            // The list becomes empty and the booster types null; Initialized is not reset.
            this.CachedBoosterTypes = null;
        }

        public IEnumerable<InventoryBoosterDto> Get()
        {
            return this.CachedList;
        }

        public IEnumerable<BoosterDto> GetBoosterTypes()
        {
            return this.CachedBoosterTypes;
        }

        public async Task Init()
        {
            CachedBoosterTypes = await inventoryService.Boosters<BoosterDto>();

            var tempList = await inventoryService.GetBooster<InventoryBoosterDto>(Settings.UserInfo.Id);
            // Copies the result into a new List owned by this service, which the later Add and
            // Remove calls edit.
            CachedList = new List<InventoryBoosterDto>(tempList);
            Initialized = true;
        }
        public async Task Refresh()
        {
            var tempList = await inventoryService.GetBooster<InventoryBoosterDto>(Settings.UserInfo.Id);
            this.CachedList = new List<InventoryBoosterDto>(tempList);
            // Subscribers receive a copy made by ToList, so their list does not change when the
            // cache is edited later.
            NotifyRefreshSubscribers(this.Get().ToList());
        }

        public async Task AddNew(long id)
        {
            var inventoryBooster = await this.inventoryService.GetBoosterByIdAsync<InventoryBoosterDto>(id);

            // A booster the service cannot find is neither cached nor announced.
            if (inventoryBooster == null)
            {
                return;
            }

            var existing = this.Get().Where(s => s.Id == id).FirstOrDefault();

            // An id not yet cached counts as an add; an id already cached is replaced and
            // announced as an update.
            if (existing == null)
            {
                this.CachedList.Add(inventoryBooster);
                this.NotifyAddSubscribers(inventoryBooster);
            }
            else
            {
                // Remove inventoryitem and add the new one
                this.CachedList.Remove(existing);
                this.CachedList.Add(inventoryBooster);
                this.NotifyUpdateSubscribers(inventoryBooster);
            }
        }

        public async Task Update(long id)
        {
            // Only ids already cached are refreshed; an unknown id is ignored without calling the
            // service.
            var existing = this.Get().Where(s => s.Id == id).FirstOrDefault();

            if (existing != null)
            {
                // A null result leaves the cache and subscribers untouched.
                var inventoryBoosterUpdated = await this.inventoryService.GetBoosterByIdAsync<InventoryBoosterDto>(id);
                if (inventoryBoosterUpdated == null)
                {
                    return;
                }
                this.CachedList.Remove(existing);
                this.CachedList.Add(inventoryBoosterUpdated);
                this.NotifyUpdateSubscribers(inventoryBoosterUpdated);
            }

        }

        public async Task Remove(long id)
        {
            var existing = this.Get().Where(s => s.Id == id).FirstOrDefault();

            if (existing != null)
            {
                this.CachedList.Remove(existing);
                // Subscribers receive the removed object itself.
                this.NotifyRemovedSubscribers(existing);
            }
        }
    }
}
