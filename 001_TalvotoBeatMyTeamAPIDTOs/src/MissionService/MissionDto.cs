/*
 * Pairs one mission instance with its progress toward MissionGoal, its state, the mission
 * definition and its rewards, which may be null when unset.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    public class MissionDto
    {
        public long Id { get; set; }
        public int Progress { get; set; }
        public int MissionGoal { get; set; }
        public MissionStates State { get; set; }
        public MissionObjectDto Mission { get; set; }
        public IEnumerable<MissionRewardDto> MissionRewards { get; set; }
    }
} 
