/*
 * Queries the leaderboard REST service by GET on RestLeaderboardUrl. It fetches a page of
 * rankings, one user's rank, and a per-user HOF flag. The namespace aliases let the DTO and enum
 * types be named through their service namespace.
 */
using System.Threading.Tasks;
using LeaderboardGlobalDto = Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using LeaderboardEnums = Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.Services.Interfaces;

namespace Talvoto.BeatMyTeam.Services.Services
{
    public class LeaderboardService : ServiceBase, ILeaderboardService
    {
        public LeaderboardService(ServiceConfiguration serviceConfig, INetworkService networkService) : base(serviceConfig, networkService)
        {
        }

        public async Task<LeaderboardGlobalDto.LeaderboardDto> Get(LeaderboardEnums.LeaderboardUpdateType leaderboardType, long id, long userId, int pageSize = 30)
        {
            // The enum is cast to int. So a type of value 2, id 10 and user 99 give
            // Leaderboard?leaderboardType=2&id=10&pageSize=30&userId=99, with pageSize placed
            // before userId.
            var urlParameter = string.Format("Leaderboard?leaderboardType={0}&id={1}&pageSize={2}&userId={3}", (int)leaderboardType, id, pageSize, userId);
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestLeaderboardUrl, urlParameter));
            return await GetAsync<LeaderboardGlobalDto.LeaderboardDto>(requestUri);
        }

        public async Task<LeaderboardGlobalDto.LeaderboardDto> GetUserRankAsync(LeaderboardEnums.LeaderboardUpdateType leaderboardType, long id, long userId)
        {
            // Here leaderboardType is formatted without a cast, so a defined enum value is written
            // into the query by its name, not its number.
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestLeaderboardUrl, string.Format("Leaderboard/UserRank?leaderboardType={0}&id={1}&userId={2}", leaderboardType, id, userId)));
            return await GetAsync<LeaderboardGlobalDto.LeaderboardDto>(requestUri);
        }

        public async Task<bool>IsHOFAsync(long userId)
        {
            var requestUri = new System.Uri(string.Format(_serviceConfig.RestLeaderboardUrl, string.Format("leaderboard/hof/user/{0}", userId)));
            return await GetAsync<bool>(requestUri);
        }
    }
}
