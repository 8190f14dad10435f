/*
 * Lists the competitions that are in game from the core REST service, through the shared
 * ServiceBase list helper and the RestCoreUrl format string, with no parameters sent.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CompetitionService : ServiceBase, ICompetitionService
    {
        public CompetitionService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }
       
        public async Task<IEnumerable<CompetitionDto>> GetInGameCompetitionsAsync()
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Competitions/InGame"));
            return await GetListAsync<CompetitionDto>(url);
        }
    }
}
