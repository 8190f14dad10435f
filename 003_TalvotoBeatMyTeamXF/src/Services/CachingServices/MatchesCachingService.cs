/*
 * Caches matches per combination id and match events per match, loading each from the matches
 * service on first request and patching them from live updates. UpdateMatchState edits cached
 * MatchDto objects in place. UpdateMatchEvents appends to the same list that GetEvents reads, so
 * live events can arrive before a fetch and merge with it. ClearAll resets all three collections,
 * including the record of which matches have had their events loaded.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.SignalR.Models;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    public class MatchesCachingService : IMatchesCachingService
    {
        private readonly IMatchesService _matchesService;
        /// <summary>
        /// Keyed by combination id. Once a key is added it is not fetched again until ClearAll,
        /// even if the stored result was empty or null.
        /// </summary>
        private Dictionary<long, IEnumerable<MatchDto>> _matchesList;
        /// <summary>
        /// Holds the events of all matches in one list. Each entry's Id holds its match id, and
        /// MatchEventId identifies the event.
        /// </summary>
        private List<MatchEventDto> _matchesEventsList;
        private HashSet<long> _loadedEventMatchIds = new HashSet<long>();

        public MatchesCachingService(IMatchesService matchesService)
        {
            _matchesService = matchesService;
            _matchesList = new Dictionary<long, IEnumerable<MatchDto>>();
            _matchesEventsList = new List<MatchEventDto>();
        }
        public async Task ClearAll()
        {
            _loadedEventMatchIds = new HashSet<long>();
            _matchesList = new Dictionary<long, IEnumerable<MatchDto>>();
            _matchesEventsList = new List<MatchEventDto>();
        }

        /// <summary>
        /// An event whose id is already cached is ignored. Adding an event does not mark its match
        /// as loaded, so GetEvents still fetches that match.
        /// </summary>
        public void UpdateMatchEvents(MatchEvent model)
        {
            if(!_matchesEventsList.Any(mel => mel.MatchEventId == model.Id))
            {
                _matchesEventsList.Add(new MatchEventDto()
                {
                    MatchEventId = model.Id,
                    Id = model.MatchId,
                    Minute = model.Minute,
                    MinuteExtra = model.MinuteExtra,
                    Person = new API.DTOs.Shared.PersonDto
                    {
                        Id = model.PersonId,
                        Name = model.Name
                    },
                    Type = model.MatchEventType.ToLocalMatchEventType(),
                    Team = new API.DTOs.Shared.TeamDto
                    {
                        Id = model.TeamId
                    }
                });
            }
        }

        public void UpdateMatchState(MatchState obj)
        {
            var match = _matchesList.SelectMany(m => m.Value).Where(v => v.Id == obj.matchId).FirstOrDefault();

            if(match != null)
            {
                // A minute that does not parse as an integer, such as "45+2", is stored as 0.
                match.Minute = int.TryParse(obj.minute, out var result) ? result : 0;
                match.AwayTeamScore = $"{obj.awayTeamScore}";
                match.HomeTeamScore = $"{obj.homeTeamScore}";
            }
        }

        public async Task<IEnumerable<MatchDto>> Get(long combinationId)
        {
            if (!_matchesList.ContainsKey(combinationId))
            {
                _matchesList.Add(combinationId, await _matchesService.Get(combinationId));
            }

            return _matchesList[combinationId];
        }

        public async Task<IEnumerable<MatchEventDto>> GetEvents(long matchId)
        {
            var cachedMatchEvents = _matchesEventsList.Where(m => m.Id == matchId).ToList();
            // A match whose events have not been loaded is fetched again on every call, since
            // empty results are never stored.
            if (!_loadedEventMatchIds.Contains(matchId))
            {
                var matchEvents = await _matchesService.GetEvents(matchId);

                if (matchEvents != null && matchEvents.Any())
                {
                    _loadedEventMatchIds.Add(matchId);
                    // Fetched events that UpdateMatchEvents had already added before the fetch are
                    // skipped, by MatchEventId.
                    _matchesEventsList.AddRange(matchEvents.Where(e => !cachedMatchEvents.Any(c => c.MatchEventId == e.MatchEventId)).ToList());
                    return _matchesEventsList.Where(m => m.Id == matchId).ToList();
                }

                // After an empty or null fetch, live-added events are returned if there are any.
                // Otherwise the fetch result itself is returned, which may be null.
                return cachedMatchEvents.Any() ? cachedMatchEvents : matchEvents;
            }
            else
            {
                return cachedMatchEvents;
            }
        }
    }
}
