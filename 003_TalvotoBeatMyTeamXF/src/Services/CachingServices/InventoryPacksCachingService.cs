using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class InventoryPacksCachingService : BaseObservableCachingService<InventoryPackDto>, IInventoryPacksCachingService
    {
        private readonly IInventoryService inventoryService;

        public IList<InventoryPackDto> CachedList { get; private set; }
        public bool Initialized { get; set; }

        public InventoryPacksCachingService(IInventoryService inventoryService)
        {
            this.inventoryService = inventoryService;
        }

        /// <summary>
        /// Clears all cache data
        /// </summary>
        public async Task ClearAll()
        {
            // Sends no notification to subscribers.
            CachedList = new List<InventoryPackDto>();
            Initialized = false;
        }

        /// <summary>
        /// Get list
        /// </summary>
        public IEnumerable<InventoryPackDto> Get()
        {
            // Null until Init or ClearAll has run.
            return CachedList;
        }

        /// <summary>
        /// Caches the list from the server
        /// </summary>
        public async Task Init()
        {
            // Replaces the list with a new instance rather than filling the old one, so a list
            // handed out earlier by Get keeps its old contents.
            var freshList = await inventoryService.GetPacks(Settings.UserInfo.Id, (int)Settings.UserInfo.LeagueLevel);
            CachedList = new List<InventoryPackDto>(freshList);
            Initialized = true;
        }

        /// <summary>
        /// Refreshes the cached list
        /// </summary>
        public async Task Refresh()
        {
            await Init();
            // Subscribers get a copy, so later adds or removes on the cache do not change what
            // they received.
            NotifyRefreshSubscribers(Get().ToList());
        }

        /// <summary>
        /// Checks for new packs by pack type
        /// </summary>
        public async Task CheckNewPacksByPackType(long packTypeId)
        {
            var result = await inventoryService.GetPackByPackTypeAsync(packTypeId, Settings.UserInfo.Id, (long)Settings.UserInfo.LeagueLevel);

            if (result != null)
            {
                foreach (var newPack in result)
                {
                    // Skips packs whose Id is already cached, so a repeated check adds and
                    // notifies each pack only once.
                    if (!CachedList.Where(s => s.Id == newPack.Id).Any())
                    {
                        CachedList.Add(newPack);
                        NotifyAddSubscribers(newPack);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new entity to the cache
        /// </summary>
        public async Task AddNew(long id)
        {
            // A pack already in the cache is left as is and no add is sent; use Update to reload
            // it.
            var newPack = Get().Where(s => s.Id == id).FirstOrDefault();

            if (newPack == null)
            {
                //get from server
                newPack = await inventoryService.GetPackByIdAsync(id, (long)Settings.UserInfo.LeagueLevel);
                // An unknown id from the server leaves the cache and subscribers untouched.
                if (newPack != null)
                {
                    CachedList.Add(newPack);
                    NotifyAddSubscribers(newPack);
                }                
            }
        }

        /// <summary>
        /// Updates an existing entity in the cache
        /// </summary>
        public async Task Update(long id)
        {
            var currentPack = Get().Where(s => s.Id == id).FirstOrDefault();

            if (currentPack != null)
            {
                //get from server
                var updatedPack = await inventoryService.GetPackByIdAsync(id, (long)Settings.UserInfo.LeagueLevel);

                // The updated pack goes to the end of the list, so order is not kept. A null reply
                // from the server leaves the cache and subscribers untouched.
                if (updatedPack != null)
                {
                    CachedList.Remove(currentPack);
                    CachedList.Add(updatedPack);
                    NotifyUpdateSubscribers(updatedPack);
                }
            }
        }

        /// <summary>
        /// Removes an entity from the cache
        /// </summary>
        public async Task Remove(long id)
        {
            var currentPack = Get().Where(s => s.Id == id).FirstOrDefault();
            if (currentPack != null)
            {
                CachedList.Remove(currentPack);
                NotifyRemovedSubscribers(currentPack);
            }
        }
        
    }
}
