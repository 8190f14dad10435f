/*
 * Describes a numbered game week by date range, linked to its game season and nested by
 * GameDayDto.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class GameWeekDto
    {
        public long Id { get; set; }
        public int Number { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public GameSeasonDto GameSeason { get; set; }
    }
}
