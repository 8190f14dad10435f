/*
 * States how many missions a user should have for each mission length, keyed by length; the
 * constructor starts the map empty so counts can be added directly.
 */
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    public class MissionDesiredStateRequirementsDto
    {
        /// <summary>
        /// UserId is a string here, unlike the numeric user ids elsewhere.
        /// </summary>
        public string UserId { get; set; }
        public string leagueLevel { get; set; }
        public Dictionary<MissionLengths, int> DesiredMissions { get; set; }

        public MissionDesiredStateRequirementsDto()
        {
            DesiredMissions = new Dictionary<MissionLengths, int>();
        }

    }
} 
