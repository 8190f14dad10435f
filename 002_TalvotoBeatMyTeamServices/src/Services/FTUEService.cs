/*
 * Wraps three core REST endpoints for a user's first-run state: a list of competitions, and
 * reading and updating the contest tooltip status. Each method formats a relative path into the
 * {0} placeholder of the RestCoreUrl template. It then hands the Uri to an inherited ServiceBase
 * helper, using the configuration and network service given to the constructor.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class FTUEService : ServiceBase, IFTUEService
    {
        public FTUEService(ServiceConfiguration serviceConfig, INetworkService networkService): base(serviceConfig, networkService) { }

        public async Task<IEnumerable<CompetitionDto>> GetFavCompetitions()
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, "Competitions"));
            return await GetListAsync<CompetitionDto>(requestUri);
        }

        public async Task<FtueStatus> UpateFtueContestTooltipStatus(long userId)
        {
            // The update sends no body. The user id travels only in the query string, and the
            // FtueStatus read from the reply is returned.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("Users/UpdateFtueContestTooltipStatus?userId={0}", userId)));
            return await PostAsync<FtueStatus>(requestUri, null);
        }

        public async Task<FtueStatus> GetFtueContestTooltipStatus(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestCoreUrl, string.Format("Users/GetFtueContestTooltipStatus?userId={0}", userId)));
            return await GetAsync<FtueStatus>(requestUri);
        }
    }
}
