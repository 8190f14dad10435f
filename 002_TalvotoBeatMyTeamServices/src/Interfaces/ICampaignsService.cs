/*
 * Declares two parameterless async reads: the campaigns DTO and a leaderboard DTO for campaigns.
 */
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.LeaderboardService;

namespace Talvoto.BeatMyTeam.Services.Interfaces
{
    public interface ICampaignsService
    {
        Task<CampaignsDto> Get();
        Task<LeaderboardDto> GetCampaignsLeaderboard();
    }
}
