/*
 * Describes a person with identity, position, optional rarity, biography and per-statistic counts,
 * plus the competitions and teams they belong to. Every statistic is nullable, so an unknown value
 * stays distinct from zero. InventoryPersonDto reads Teams and Competitions to choose a display
 * team and competition, and copes with either list being null.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class PersonDto
    {
        public long Id { get; set; }
        public string ExternalId { get; set; }

        public string Name { get; set; }
        public PersonType Type { get; set; }
        public PersonPosition Position { get; set; }
        /// <summary>
        /// Rarity is nullable, so a person can have no rarity at all.
        /// </summary>
        public PersonRarity? Rarity { get; set; }

        public string Nationality { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public DateTime? BirthDate { get; set; }
        public int? Height { get; set; }
        public int? Weight { get; set; }
        public string PreferredFoot { get; set; }
        public int? Appearances { get; set; }
        public int? MinutesPlayed { get; set; }
        public int? Goals { get; set; }
        public int? PreviousGoals { get; set; }
        public int? Assists { get; set; }
        public int? YellowCards { get; set; }
        public int? SecondYellowCards { get; set; }
        public int? RedCards { get; set; }
        public int? SubsIn { get; set; }
        public int? SubsOut { get; set; }
        public int? SubsOnBench { get; set; }

        public bool? IsOnFire { get; set; }

        /// <summary>
        /// Neither list is initialised here, so readers must null-check them as InventoryPersonDto
        /// does.
        /// </summary>
        public List<CompetitionDto> Competitions { get; set; }
        public List<TeamDto> Teams { get; set; }
        public double? AverageGoals { get; set; }
    }
}
