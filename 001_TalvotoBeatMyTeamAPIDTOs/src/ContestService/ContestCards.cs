/*
 * Holds one card in a contest lineup: inventory and deck ids, player details, card counts and
 * status flags. Three read-only properties turn the stored position id, level text and rarity text
 * into enums, and two of them are kept out of JSON.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Newtonsoft.Json;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ContestService
{
    public class ContestCards
    {
        public long InventoryCardId { get; set; }
        public long CardDeckId { get; set; }

        // Player specific attributes
        public long PlayerId { get; set; }
        public string PlayerName { get; set; }
        public string PlayerPosition { get; set; }
        public long PlayerPositionId { get; set; }
        /// <summary>
        /// Casts the position id straight to the enum on each read; an id with no matching member
        /// still casts without error. It has no JsonIgnore, so it is serialized.
        /// </summary>
        public PersonPosition PersonPositionType => (PersonPosition)PlayerPositionId;
        public string PlayerImageUrl { get; set; }
        public long PlayerTeamId { get; set; }
        public string PlayerTeamName { get; set; }
        public long PlayerLeagueId { get; set; }
        public string PlayerLeagueName { get; set; }
        public string PlayerLeagueImageUrl { get; set; }
        public string PlayerLevel { get; set; }
        /// <summary>
        /// Converts PlayerLevel to an int on each read and casts it to the enum. Convert.ToInt32
        /// gives 0 for a null string and throws on non-numeric text.
        /// </summary>
        [JsonIgnore]
        public InventoryPersonLevel PlayerLevelType => (InventoryPersonLevel)Convert.ToInt32(this.PlayerLevel);
        public int PlayerGp { get; set; }
        public double PlayerAvgScore { get; set; }
        // Card specific attributes
        public int CardCount { get; set; }
        public int NextLevelRequirement { get; set; }
        public string Rarity { get; set; }
        /// <summary>
        /// Only a case-sensitive match on an enum member name parses. Null, different casing or
        /// numeric text such as "1" all give PersonRarity.Unknown, because Enum.IsDefined with a
        /// string checks names only.
        /// </summary>
        [JsonIgnore]
        public PersonRarity RarityType => Rarity == null || !Enum.IsDefined(typeof(PersonRarity), Rarity)
            ? PersonRarity.Unknown
            : (PersonRarity)Enum.Parse(typeof(PersonRarity), Rarity);

        public bool Coach { get; set; }
        public bool Captain { get; set; }

        public bool New { get; set; }
        public bool Injured { get; set; }
        public bool OnFire { get; set; }

        public bool InWorldCup { get; set; }
    }
}
