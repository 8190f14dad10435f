/*
 * Three user views. UserInfoDto holds account, currency, league, division, onboarding and
 * promotion fields. UserDetailsDto holds play statistics and ratios. UserProfileDetailsDto joins
 * profile info with totals for display. The same ideas appear under different names, such as Gp
 * and GPs or Wins and ContestWins, so a name-based mapping would not pair them.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class UserInfoDto
    {
        public long Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public int Diamonds { get; set; }
        public int Coins { get; set; }
        public long DivisionId { get; set; }
        public LeagueLevel LeagueLevel { get; set; }
        public DivisionLevel DivisionLevel { get; set; }
        public FtueStatus FtueStatus { get; set; }
        /// <summary>
        /// Stored separately from FtueStatus; nothing here keeps the two in step.
        /// </summary>
        public bool FtueCompleted { get; set; }
        /// <summary>
        /// Nullable, like Goals and Medals in PromotionRequirementsDto, so a missing requirement
        /// stays null here.
        /// </summary>
        public int? NextPromotionGoalRequirement { get; set; }
        public int? NextPromotionMedalRequirement { get; set; }
        public string NextDivisionLevel { get; set; }
        public bool UnclaimedWinnings { get; set; }
        public long? FavoriteCompetitionId { get; set; }
        public bool IsCardBattleUnlocked { get; set; }
        public int TotalJoinedContestRequestAmount { get; set; }
    }

    public class UserDetailsDto
    {
        //Overall GP
        public int Gp { get; set; }

        //All time Goals
        public int TotalGoals { get; set; }

        //Current Goals
        public int CurrentGoals { get; set; }

        //Contest Wins
        public int Wins { get; set; }

        /// <summary>
        /// Stored as a value, not derived from Wins here, so it is only as current as whatever sets
        /// it.
        /// </summary>
        public double WinRatio { get; set; }

        public int Picks { get; set; }

        //Medals
        public int Medals { get; set; }

        public int GoldMedals { get; set; }

        public int SilverMedals { get; set; }

        public int BronzeMedals { get; set; }

        /// <summary>
        /// Also stored, not computed from Picks.
        /// </summary>
        public double PickRatio { get; set; }
    }

    public class UserProfileDetailsDto
    {
        // User info
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Name { get; set; }
        public string ImageUrl { get; set; }

        public DivisionLevel DivisionLevel { get; set; }
        public LeagueLevel LeagueLevel { get; set; }
        public int Coins { get; set; }
        public int Diamonds { get; set; }

        // User Details
        public int GPs { get; set; }
        public int Goals { get; set; }
        public int Medals { get; set; }
        public int BronzeMedals { get; set; }
        public int SilverMedals { get; set; }
        public int GoldMedals { get; set; }
        public int ContestWins { get; set; }
        public int CardBattleWins { get; set; }
        /// <summary>
        /// An int here, while ContestLeaderboardEntry.Rank is a long.
        /// </summary>
        public int Rank { get; set; }
        public int PersonCards { get; set; }
        public int ContestJoins { get; set; }
        public long? FavoriteCompetitionId { get; set; }
    }
}
