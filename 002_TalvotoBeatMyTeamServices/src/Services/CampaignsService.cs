/*
 * Loads campaign data from the core service and the campaigns leaderboard from the separate
 * leaderboard service, so the two methods use different configured base URL templates.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using System;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class CampaignsService : ServiceBase, ICampaignsService
    {
        #region Constructors

        public CampaignsService(ServiceConfiguration serviceConfig, INetworkService networkService)
            : base(serviceConfig, networkService)
        {
        }

        #endregion Constructors

        public async Task<CampaignsDto> Get()
        {
            var url = new Uri(string.Format(_serviceConfig.RestCoreUrl, $"Campaigns"));
            return await GetAsync<CampaignsDto>(url);
        }

        public async Task<LeaderboardDto> GetCampaignsLeaderboard()
        {
            // The query string is fixed, so every call asks for the same leaderboard, and the
            // caller supplies no parameters.
            var url = new Uri(string.Format(_serviceConfig.RestLeaderboardUrl, "Leaderboard?leaderboardType=10&id=0"));
            return await GetAsync<LeaderboardDto>(url);
        }
    }
}
