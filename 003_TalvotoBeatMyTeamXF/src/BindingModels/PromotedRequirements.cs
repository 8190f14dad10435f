/*
 * Looks up a requirement record for a reached division level id in a fixed table. Each record
 * gives a division level, a required count, and whether that count is of goals or medals. Get
 * returns the first entry whose DivisionId matches. It returns null when none matches, for example
 * for id 1 or id 23, because the table covers ids 2 through 22 only.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System.Collections.Generic;
using System.Linq;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PromotedRequirements
    {
        /// <summary>
        /// Matched against the id passed to Get; each id appears once in the table, so at most one
        /// entry can match.
        /// </summary>
        public long DivisionId { get; set; }
        public DivisionLevel DivisionLevel { get; set; }
        public int RequiredCount { get; set; }
        /// <summary>
        /// Goal for ids 2 to 6, Medal for ids 7 to 22.
        /// </summary>
        public PrometedType PrometedType { get; set; }

        /// <summary>
        /// Example: Get(4) returns the Championship entry with RequiredCount 6 and type Goal.
        /// Get(0) returns null, so callers must check the result before reading its fields.
        /// </summary>
        public static PromotedRequirements Get(long reachedDivisionLevelId) => PromotedRequirementList.FirstOrDefault(p => p.DivisionId == reachedDivisionLevelId);
        /// <summary>
        /// Expression-bodied, so every read builds a new list of new entries. A caller that changes
        /// a returned entry does not affect later lookups.
        /// </summary>
        private static List<PromotedRequirements> PromotedRequirementList => new List<PromotedRequirements>()
        {
            new PromotedRequirements()
            {
                // Goal counts rise by two per level, from 2 to 10. Medal counts start at 1 for id
                // 7 and rise unevenly to 70 at id 21, and id 22 needs 20.
                DivisionId = 2, DivisionLevel = DivisionLevel.Holland2, RequiredCount = 2, PrometedType = PrometedType.Goal
            },
            new PromotedRequirements()
            {
                DivisionId = 3, DivisionLevel = DivisionLevel.Eredivise, RequiredCount = 4, PrometedType = PrometedType.Goal
            },
            new PromotedRequirements()
            {
                DivisionId = 4, DivisionLevel = DivisionLevel.Championship, RequiredCount = 6, PrometedType = PrometedType.Goal
            },
            new PromotedRequirements()
            {
                DivisionId = 5, DivisionLevel = DivisionLevel.LaLiga2, RequiredCount = 8, PrometedType = PrometedType.Goal
            },
            new PromotedRequirements()
            {
                DivisionId = 6, DivisionLevel = DivisionLevel.Ligue2, RequiredCount = 10, PrometedType = PrometedType.Goal
            },
            new PromotedRequirements()
            {
                DivisionId = 7, DivisionLevel = DivisionLevel.Bundesliga2, RequiredCount = 1, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 8, DivisionLevel = DivisionLevel.SerieA, RequiredCount = 3, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 9, DivisionLevel = DivisionLevel.Liga_Nos, RequiredCount = 5, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 10, DivisionLevel = DivisionLevel.Liga_MX, RequiredCount = 7, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 11, DivisionLevel = DivisionLevel.Bundesliga1, RequiredCount = 10, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 12, DivisionLevel = DivisionLevel.SuperLig, RequiredCount = 14, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 13, DivisionLevel = DivisionLevel.PremierLeague, RequiredCount = 18, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 14, DivisionLevel = DivisionLevel.La_Liga, RequiredCount = 22, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 15, DivisionLevel = DivisionLevel.Ligue1, RequiredCount = 27, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 16, DivisionLevel = DivisionLevel.KylinCup, RequiredCount = 32, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 17, DivisionLevel = DivisionLevel.SpringCup, RequiredCount = 38, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 18, DivisionLevel = DivisionLevel.DragonCup, RequiredCount = 44, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 19, DivisionLevel = DivisionLevel.GoldCup, RequiredCount = 50, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 20, DivisionLevel = DivisionLevel.PlatinumCup, RequiredCount = 60, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 21, DivisionLevel = DivisionLevel.DiamondCup, RequiredCount = 70, PrometedType = PrometedType.Medal
            },
            new PromotedRequirements()
            {
                DivisionId = 22, DivisionLevel = DivisionLevel.ChampionsCup, RequiredCount = 20, PrometedType = PrometedType.Medal
            }
        };
    }
}
