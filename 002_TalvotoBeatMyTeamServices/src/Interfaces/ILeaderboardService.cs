/*
 * Reads leaderboards and a user's rank by LeaderboardUpdateType and id, and checks a per-user HOF
 * flag.
 */
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ILeaderboardService
    {
        Task<bool> IsHOFAsync(long userId);
        /// <summary>
        /// pageSize defaults to 30 for calls made through this interface.
        /// </summary>
        Task<LeaderboardDto> Get(LeaderboardUpdateType leaderboardType, long id, long userId, int pageSize = 30);
        Task<LeaderboardDto> GetUserRankAsync(LeaderboardUpdateType leaderboardType, long id, long userId);
    }
}
