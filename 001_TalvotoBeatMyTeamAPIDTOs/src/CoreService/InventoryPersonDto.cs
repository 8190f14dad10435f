/*
 * Describes a person held in a user's inventory, with level, copies, goal points and optional
 * upgrade terms, plus two helpers that pick a display team and competition from the nested
 * PersonDto. Both helpers follow null-conditional chains, so a null Person, a null Teams or
 * Competitions list, or no matching entry yields null instead of throwing. Each helper tries a
 * preferred type first and falls back to a second type only when no entry of the first type
 * exists.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using System;
using System.Linq;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class InventoryPersonDto
    {
        public long Id { get; set; }
        public PersonDto Person { get; set; }
        public InventoryPersonLevel Level { get; set; }
        public int Copies { get; set; }
        public int GoalPoints { get; set; }
        public bool IsUpgradable { get; set; }
        public InventoryPersonUpgradeCurrency? UpgradeCurrency { get; set; }
        public double? UpgradePrice { get; set; }
        public int? UpgradeRequiredCopies { get; set; }
        public int? UpgradeMinGoalPoints { get; set; }
        public int? UpgradeMaxGoalPoints { get; set; }
        public bool IsLegacy { get; set; }
        public int PreviousAppearances { get; set; }

        /// <summary>
        /// Takes the first club team's name upper-cased, else the first national team's; e.g. teams
        /// [National "a", Club "b"] give "B".
        /// </summary>
        public string GetTeam()
        {
            var team = Person?.Teams?.FirstOrDefault(t => t.Type == DTOs.Enums.TeamType.Club);
            // A club team whose Name is null returns null without falling back, since the fallback
            // runs only when no club team exists at all.
            if (team == null)
            {
                return Person?.Teams?.FirstOrDefault(t => t.Type == DTOs.Enums.TeamType.National)?.Name?.ToUpper();
            }
            else
            {
                return team?.Name?.ToUpper();
            }
        }

        /// <summary>
        /// Returns the first domestic league, else the first domestic super cup, else null; list
        /// order decides which entry wins when several share a type.
        /// </summary>
        public CompetitionDto GetCompetition()
        {
            var competition = Person?.Competitions?.FirstOrDefault(t => t.Type == DTOs.Enums.CompetitionType.DomesticLeague);
            if (competition == null)
            {
                return Person?.Competitions?.FirstOrDefault(t => t.Type == DTOs.Enums.CompetitionType.DomesticSuperCup);
            }

            return competition;  
        }
    }
}
