/*
 * Summarizes one contest match: match id, optional UTC start date, and the ids and names of the
 * home and away teams.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestMatches
    {
        public long MatchId { get; set; }
        public DateTime? UtcStartDate { get; set; }
        public long HomeTeamId { get; set; }
        public string HomeTeamName { get; set; }
        public long AwayTeamId { get; set; }
        public string AwayTeamName { get; set; }
    }
}
