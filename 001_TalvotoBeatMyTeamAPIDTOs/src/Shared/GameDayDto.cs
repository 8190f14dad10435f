/*
 * Describes a numbered, named game day with a date range, nested inside its game week.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class GameDayDto
    {
        public long Id { get; set; }
        public int Number { get; set; }
        public string Name { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime StartDate{ get; set; }
        public GameWeekDto GameWeek { get; set; }
    }
}
