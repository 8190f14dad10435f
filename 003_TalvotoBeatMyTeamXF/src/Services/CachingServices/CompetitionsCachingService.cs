/*
 * Fetches the in-game competitions once in Init and answers lookups from that list; before Init
 * completes both Get methods see an empty list.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.Services.CachingServices
{
    /// <summary>
    /// Keeps the in-game competitions read once at start-up.
    /// </summary>
    public class CompetitionsCachingService : ICompetitionsCachingService
    {
        private readonly ICompetitionService _competitionService;
        private List<CompetitionDto> _cachedList = new List<CompetitionDto>();

        public bool Initialized { get; set; }

        public CompetitionsCachingService(ICompetitionService competitionService)
        {
            _competitionService = competitionService;
        }

        public async Task Init()
        {
            // Initialized turns true only after the fetch succeeds; an exception leaves it false
            // and the old list in place.
            _cachedList = new List<CompetitionDto>(await _competitionService.GetInGameCompetitionsAsync());
            Initialized = true;
        }

        public CompetitionDto Get(long id)
        {
            // An unknown id gives null; with repeated ids the first match wins.
            return _cachedList.FirstOrDefault(c => c.Id == id);
        }

        public IEnumerable<CompetitionDto> Get()
        {
            return _cachedList;
        }
    }
}
