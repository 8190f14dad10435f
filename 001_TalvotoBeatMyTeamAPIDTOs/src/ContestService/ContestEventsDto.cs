/*
 * Describes one contest event: its type and time, both team names, both scores as strings, the
 * player and player team, and an optional minute with an extra minute.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestEventsDto
    {
        public long Id { get; set; }
        public Enumerations.ContestEventType Type { get; set; }
        public DateTime DateTime { get; set; }
        public string HomeTeam { get; set; }
        public string AwayTeam { get; set; }
        public string HomeTeamScore { get; set; }
        public string AwayTeamScore { get; set; }
        public string Player { get; set; }
        public string PlayerTeam { get; set; }
        public int? Minute { get; set; }
        public int? MinuteExtra { get; set; }
    }
}
