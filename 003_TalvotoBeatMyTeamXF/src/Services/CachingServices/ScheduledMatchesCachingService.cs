/*
 * Caches the current user's scheduled combinations and keeps a count of usable inventory persons
 * on each one. Init loads the combinations and counts players, and an InventoryPersonsLoaded
 * message recounts them. Each recount or newly recorded join sends JoinedCombinationsRefreshed.
 * CachedList stays null until Init or ClearAll runs, so MarkCombinationJoined needs one of them
 * first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Events;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class ScheduledMatchesCachingService : IScheduledCombinationsCachingService
    {
        private readonly IContestService contestService;
        private readonly IInventoryPersonsCachingService personCachingService;

        public IEnumerable<ScheduledCombinationDto> CachedList { get; private set; }

        public bool Initialized { get; set; }

        public ScheduledMatchesCachingService(IContestService contestService,
                                              IInventoryPersonsCachingService personsCachingService)
        {
            this.contestService = contestService;
            personCachingService = personsCachingService;

            // Registered once per instance in the constructor, so counts refresh whenever the
            // person inventory reloads, even before Init.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.InventoryPersonsLoaded, x =>
            {
                RefreshPlayerCounts();
            });
        }

        public IEnumerable<ScheduledCombinationDto> Get()
        {
            return CachedList;
        }

        public async Task Init()
        {
            CachedList = await contestService.GetScheduledCominations(XF.Helpers.Settings.UserInfo.Id);

            RefreshPlayerCounts();

            // Set only after both the fetch and the count finish, so a fetch that throws leaves
            // Initialized false.
            Initialized = true;
        }

        public async Task ClearAll()
        {
            CachedList = new List<ScheduledCombinationDto>();
            Initialized = false;
        }

        public void RefreshPlayerCounts()
        {
            var persons = personCachingService.Get();

            // If either the combinations or the persons are not loaded yet, nothing is counted and
            // no message is sent.
            if (CachedList != null && persons != null)
            {
                foreach (var comb in CachedList)
                {
                    var combTeams = new List<long>();

                    combTeams.AddRange(comb.Matches.Select(s => s.AwayTeamId).ToList());
                    combTeams.AddRange(comb.Matches.Select(s => s.HomeTeamId).ToList());

                    // A person counts when they are in the combination's competition and either on
                    // one of its match teams or of type Player; Union and Distinct remove repeated
                    // elements. For example, a coach on the home team and a player elsewhere in
                    // the competition give a count of 2.
                    comb.AvailablePlayers = persons.Where(s => s.Person.Competitions.Any(x => x.Id == comb.Competition.Id) &&
                                                               s.Person.Teams.Any(t => combTeams.Contains(t.Id)))
                                                   .Union(persons.Where(s => s.Person.Competitions.Any(x => x.Id == comb.Competition.Id) &&
                                                                  s.Person.Type == API.DTOs.Enums.PersonType.Player))
                                                   .Distinct()
                                                   .Count();
                }

                MessagingCenter.Send<object>(this, MessagingEvents.JoinedCombinationsRefreshed);
            }
        }

        public void MarkCombinationJoined(long combinationId, long contestRequestId)
        {
            var comb = CachedList.Where(s => s.Id == combinationId).FirstOrDefault();

            if (comb != null)
            {
                // Only the first join is recorded; a later call for an already joined combination
                // changes nothing and sends no message.
                if (!comb.UserContestRequestId.HasValue)
                {
                    comb.UserContestRequestId = contestRequestId;

                    MessagingCenter.Send<object>(this, MessagingEvents.JoinedCombinationsRefreshed);
                }
            }
        }
    }
}
