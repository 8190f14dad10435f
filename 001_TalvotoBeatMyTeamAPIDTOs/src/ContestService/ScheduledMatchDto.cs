/*
 * One match in a scheduled combination: match id, optional OptaId, both teams' ids and names,
 * optional start time and the owning combination id.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ScheduledMatchDto
    {
        public long MatchId { get; set; }

        public long? OptaId { get; set; }

        public long HomeTeamId { get; set; }

        public long AwayTeamId { get; set; }

        public string HomeTeamName { get; set; }

        public string AwayTeamName { get; set; }

        public DateTime? StartTime { get; set; }

        public long CombinationId { get; set; }
    }
}
