/*
 * Wraps a single reward object for a mission.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    public class MissionRewardDto
    {
        public RewardObjectDto Reward { get; set; }
    }
} 
