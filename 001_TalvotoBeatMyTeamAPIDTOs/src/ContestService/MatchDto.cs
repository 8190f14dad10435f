/*
 * Describes a match: its status, optional start date, minute and extra minute, and both teams. It
 * holds the full time, half time, extra time and penalty shootout scores for each side.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class MatchDto
    {
        public long Id { get; set; }
        public MatchStatus Status { get; set; }
        public DateTime? StartDate { get; set; }
        public int? Minute { get; set; }
        public int? MinuteExtra { get; set; }
        public TeamDto HomeTeam { get; set; }
        public TeamDto AwayTeam { get; set; }
        /// <summary>
        /// Scores are strings here, so a caller must parse them before comparing or adding them.
        /// </summary>
        public string HomeTeamScore { get; set; }
        public string AwayTeamScore { get; set; }
        public string HomeTeamHalfTimeScore { get; set; }
        public string AwayTeamHalfTimeScore { get; set; }
        public string HomeTeamExtraTimeScore { get; set; }
        public string AwayTeamExtraTimeScore { get; set; }
        public string HomeTeamPenaltyShootoutScore { get; set; }
        public string AwayTeamPenaltyShootoutScore { get; set; }
    }
}
