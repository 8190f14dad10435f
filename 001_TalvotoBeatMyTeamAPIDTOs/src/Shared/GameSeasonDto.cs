/*
 * Describes a numbered game season by start and end date.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class GameSeasonDto
    {
        public long Id { get; set; }
        public int Number { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
