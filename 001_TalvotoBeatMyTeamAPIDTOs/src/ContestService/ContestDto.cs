using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.API.Enumerations;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    /// <summary>
    /// Persons selected for one game day of one competition.
    /// </summary>
    public class ContestDto
    {
        //Id of the Competition
        public long CompetitionId { get; set; }

        //Id of the Game Day
        public long GameDayId { get; set; }

        //Persons for the combination
        public IEnumerable<PersonDto> Persons { get; set; }
    }
}
