/*
 * Reads the matches of a combination and the events of a single match from the core REST service
 * by GET. Each method returns the inherited GetListAsync result.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class MatchesService : ServiceBase, IMatchesService
    {
        public MatchesService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<IEnumerable<MatchDto>> Get(long combinationId)
        {
            // For example, combination 12 gives Matches/Combination/12 inside the RestCoreUrl
            // placeholder.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("Matches/Combination/{0}", combinationId)));
            return await GetListAsync<MatchDto>(requestUri);
        }

        public async Task<IEnumerable<MatchEventDto>> GetEvents(long matchId)
        {
            // Events are keyed by match id, so match 5 gives MatchEvents/Match/5.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("MatchEvents/Match/{0}", matchId)));
            return await GetListAsync<MatchEventDto>(requestUri);
        }
    }
}
