/*
 * Numbers mission kinds, lengths, rewards and states, and the events that move missions forward.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.MissionService
{
    /// <summary>
    /// MissionTypes and EventTypes use the same numbers in the same order, from ScoreGoals and
    /// GoalScored at 0 to CompleteMission and CompletedMission at 11, so a cast between them pairs
    /// matching names.
    /// </summary>
    public enum MissionTypes { ScoreGoals = 0, GetMedals = 1, OpenPacks = 2, CollectCards = 3, PlayCardBattles = 4, JoinContests = 5, PlayCardFusion = 6, UseBoosters = 7, UpgradeCards = 8, ScoreGP = 9, UseAutoSelect = 10, CompleteMission = 11 }
    public enum MissionLengths { Permanent = 0, Daily = 1, Infinite = 2, DailyPermanent = 3, Collectible = 4, DailyHeader = 5, Current = 6, Collect = 7 }
    public enum RewardTypes { Coins = 0, Diamonds = 1, Booster = 2, PlayerCard = 3, Pack = 4, CollectibleCard = 5, Player = PlayerCard, Collectible = CollectibleCard, HardCurrency = 6, SoftCurrency = 7, BonusCards = 8, WorldCupPack = 9 }
    /// <summary>
    /// PlayerClaimAvailable equals Completed (2), and PlayerClaimed equals Claimed (4).
    /// </summary>
    public enum MissionStates { Active = 1, Completed = 2, Abondoned = 3, Claimed = 4, PlayerClaimed = Claimed, PlayerClaimAvailable = Completed }
    public enum EventTypes { GoalScored = 0, MedalWon = 1, OpenedPack = 2, CollectedCard = 3, PlayedCardBattle = 4, JoinedContest = 5, PlayedCardFusion = 6, UsedBooster = 7, UpgradedPlayer = 8, ScoredGP = 9, UsedAutoselect = 10, CompletedMission = 11 }
}
