/*
 * Keeps the current user's inventory persons in an in-memory list that Init fills from the
 * inventory service and ClearAll empties. Reads sort or filter that list on demand. Each write
 * removes the old object and appends the new one, then reports the change through the base class's
 * add, update, remove or refresh notifications and, in places, MessagingCenter events. Init or
 * ClearAll must run before Get, GetByFilter, Refresh, AddNew, Update or Remove, because until then
 * CachedList is null and those calls enumerate it directly.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class InventoryPersonsCachingService : BaseObservableCachingService<InventoryPersonDto>, IInventoryPersonsCachingService
    {
        private readonly IInventoryService  inventoryService;

        /// <summary>
        /// Init and ClearAll replace this list wholesale. Its order carries no meaning, because the
        /// sorted reads order it themselves.
        /// </summary>
        public List<InventoryPersonDto> CachedList 
        { 
            get; set; 
        }

        public bool Initialized
        { 
            get; set; 
        } 

        public InventoryPersonsCachingService(IInventoryService inventoryService)
        {
            this.inventoryService = inventoryService; 
        }

        public async Task ClearAll()
        {
            CachedList = new List<InventoryPersonDto>();
            Initialized = false;
        }

        public async Task Init()
        {
            // The last argument is null here, while Refresh(List<long>) passes a comma-joined id
            // list in that position to fetch a subset. If the call throws, CachedList and
            // Initialized keep their previous values and no message is sent.
            CachedList = await inventoryService.GetPersons(Settings.UserInfo.Id, int.MaxValue, 0, null);
            Initialized = true;
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);
        }

        public IEnumerable<InventoryPersonDto> GetByFilter(Func<InventoryPersonDto, bool> predicate)
        {
            return CachedList.Where(predicate);
        }

        public IEnumerable<InventoryPersonDto> Get()
        {
            // The ordering is deferred, so each enumeration re-sorts the current list. Persons
            // with the highest AverageGoals come first, and ties go to the higher Id.
            return CachedList.OrderByDescending(s => s.Person.AverageGoals).ThenByDescending(s => s.Id);
        }

        public IEnumerable<InventoryPersonDto> Get(int take, int skip = 0)
        {
            // This pages over the sorted view: take 10, skip 20 yields the 21st to 30th persons.
            return Get().Skip(skip).Take(take);
        }

        public async Task<InventoryPersonDto> Refresh(long id)
        {
            var updated = await inventoryService.GetPersonByIdAsync(id);

            if (updated != null)
            {
                var modify = CachedList.FirstOrDefault(p => p.Id == id);
                if (modify != null)
                {
                    CachedList.Remove(modify);
                }

                // A fetched person that was not cached is appended as well. Unlike the other
                // writers, this overload notifies no subscribers.
                CachedList.Add(updated);
            }

            return updated;
        }

        public async Task<List<InventoryPersonDto>> Refresh(List<long> ids)
        {
            var people = await inventoryService.GetPersons(Settings.UserInfo.Id, int.MaxValue, 0, string.Join(",", ids));
            if (people != null && people.Any())
            {
                // The matches are copied into a new list because the loop below removes items from
                // CachedList. Only ids already cached are replaced; fetched persons with no cached
                // entry are returned but not added.
                var persons = new List<InventoryPersonDto>(CachedList.Where(p => ids.Contains(p.Id)));

                foreach (var cachedPerson in persons)
                {
                    var person = people.FirstOrDefault(p => p.Id == cachedPerson.Id);
                    if (person == null)
                    {
                        continue;
                    }

                    CachedList.Remove(cachedPerson);
                    CachedList.Add(person);
                    NotifyUpdateSubscribers(person);

                    // Update notifications are spaced 150 ms apart, so replacing n cached persons
                    // takes at least n times 150 ms.
                    await Task.Delay(150);
                }
            }

            return people;
        }

        public async Task AddNewPersonsFromPack(List<CardDto> cards)
        {
            // Sorting ascending means persons with the lowest AverageGoals are added first. The
            // UpdateDeckPersons message also carries this sorted list.
            cards = cards.OrderBy(p => p.Person.AverageGoals).ToList();
            foreach (var card in cards)
            {
                // The match is on the underlying Person.Id, not the inventory entry Id. A pack
                // card for a person already owned therefore replaces that entry instead of adding
                // a second one.
                var existingPerson = CachedList.FirstOrDefault(p => p.Person.Id == card.Person.Id);
                if (existingPerson == null)
                {
                    CachedList.Add(card.InventoryPersonDetails);

                    NotifyAddSubscribers(card.InventoryPersonDetails);
                }
                else
                {
                    CachedList.Remove(existingPerson);

                    CachedList.Add(card.InventoryPersonDetails);

                    NotifyUpdateSubscribers(card.InventoryPersonDetails);
                }
            }

            MessagingCenter.Send<object, List<CardDto>>(this, MessagingEvents.UpdateDeckPersons, cards);
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        public async Task Refresh()
        {
            await Init();
            // Init has already sent InventoryPersonsLoaded by this point. Refresh subscribers then
            // receive a materialized snapshot in Get order.
            NotifyRefreshSubscribers(Get().ToList());
        }

        public IEnumerable<InventoryPersonDto> GetPlayers(long[] teamIds, long competitionId, bool hasDynamicPlayerPool = false)
        {
            // Returns null when CachedList is null. A person qualifies if it is a player on one of
            // teamIds and, unless hasDynamicPlayerPool is set, is also in competitionId. Results
            // are sorted by Rarity, then AverageGoals, then Id, all descending.
            return CachedList?.Where(x => x.Person.Type == PersonType.Player &&
                x.Person.Teams.Where(t => teamIds.Contains(t.Id)).Any() &&
                (hasDynamicPlayerPool || x.Person.Competitions.Where(c => c.Id == competitionId).Any()))
                .OrderByDescending(x => x.Person.Rarity).ThenByDescending(x => x.Person.AverageGoals)
                .ThenByDescending(x => x.Id);
        }

        public int GetPlayersCount(long[] teamIds, long competitionId, bool hasDynamicPlayerPool = false)
        {
            if (CachedList == null)
            {
                return 0;
            }

            // && binds tighter than ||, so this counts the qualifying players plus every coach in
            // competitionId. For example, 5 matching players and 1 coach give 6, while GetPlayers
            // yields 5.
            return CachedList.Count(x => x.Person.Type == PersonType.Player &&
                x.Person.Teams.Where(t => teamIds.Contains(t.Id)).Any() &&
                (hasDynamicPlayerPool || x.Person.Competitions.Where(c => c.Id == competitionId).Any())
                || x.Person.Type == PersonType.Coach && x.Person.Competitions.Where(c => c.Id == competitionId).Any());
        }

        public IEnumerable<InventoryPersonDto> GetCoaches(long competitionId)
        {
            return CachedList?.Where(x => x.Person.Type == PersonType.Coach &&
                x.Person.Competitions.Where(c => c.Id == competitionId).Any())
                .OrderByDescending(x => x.Person.AverageGoals).ThenByDescending(x => x.Id);
        }

        public async Task AddNew(long id)
        {
            var added = await inventoryService.GetPersonByIdAsync(id);
            if (added == null)
            {
                return;
            }

            var existing = Get().Where(s => s.Id == id).FirstOrDefault();

            if (existing == null)
            {
                CachedList.Add(added);

                NotifyAddSubscribers(added);
            }
            else
            {
                CachedList.Remove(existing);
                CachedList.Add(added);

                NotifyUpdateSubscribers(added);
            }

            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        public void AddNew(InventoryPersonDto person)
        {
            // Unlike AddNew(long), nothing is fetched and no MessagingCenter event is sent. person
            // must not be null, since its Id is read.
            var existing = Get().Where(s => s.Id == person.Id).FirstOrDefault();
            if (existing == null)
            {
                CachedList.Add(person);

                NotifyAddSubscribers(person);
            }
            else
            {
                CachedList.Remove(existing);
                CachedList.Add(person);

                NotifyUpdateSubscribers(person);
            }
        }

        public async Task Update(long id)
        {
            // Only persons already cached are refreshed. If the fetch returns null, the cached
            // record is kept and subscribers are not notified.
            var existing = Get().Where(s => s.Id == id).FirstOrDefault();
            if (existing != null)
            {
                var updated = await inventoryService.GetPersonByIdAsync(id);
                if (updated == null)
                {
                    return;
                }

                CachedList.Remove(existing);
                CachedList.Add(updated);

                NotifyUpdateSubscribers(updated);
            }
        }

        public async Task Remove(long id)
        {
            var existing = Get().Where(s => s.Id == id).FirstOrDefault();
            if (existing != null)
            {
                CachedList.Remove(existing);

                // Subscribers receive the removed object itself, which is no longer in CachedList.
                NotifyRemovedSubscribers(existing);
            }
        }
    }
}
