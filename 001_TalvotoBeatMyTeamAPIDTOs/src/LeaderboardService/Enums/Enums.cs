/*
 * Numbers the kinds of leaderboard update, the ways a rank can move, and the events that cause an
 * update.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.LeaderboardService.Enums
{
    /// <summary>
    /// ContestLeaderboard equals Contest at 0, the default value. All follows at 11.
    /// </summary>
    public enum LeaderboardUpdateType
    {
        Contest = 0,
        Division = 1,
        Combination = 2,
        WeeklyTopScorer = 3,
        WeeklyMedals = 4,
        WeeklyGoals = 5,
        HallOfFame = 6,
        LifeTimeFriends = 7,
        WeeklyGp = 8,
        MontlyGlobalWithPrize = 9,
        Campaign = 10,
        ContestLeaderboard = Contest,
        All = 11,
        Friends = 12,
        Gps = 13,
        TopLeaders = 14,
        TopScorers = 15,
        ContestLow = 16,
        SocialLow = 17
    }
    /// <summary>
    /// UP and DOWN are other names for Up and Down, but NONE (4) is a separate value from NoChange
    /// (3).
    /// </summary>
    public enum RankMovement { NoData = 0, Up = 1, Down = 2, NoChange = 3, UP = Up, DOWN = Down, NONE = 4, UNKNOWN = 5 }
    public enum UpdateType { Other = 0, Goal = 1, YellowCard = 2, RedCard = 3, CardUpgrade = 4, Booster = 5, Medal = 6, VirtualGoal = 7 }
}
