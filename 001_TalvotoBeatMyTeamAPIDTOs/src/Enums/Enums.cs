using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Enums
{
    public enum BoosterPurchaseCurrency
    {
        Diamond = 1,
        FansSupportSmallBooster = 2,
        FansSupportMediumBooster = 3
    }
    /// <summary>
    /// Numbers are spaced differently from the booster entries of PrizeType, so convert between the
    /// two by name.
    /// </summary>
    public enum BoosterType
    {
        DoubleScorer = 1,
        Confidence = 2,
        YellowCardInsurance = 3,
        FansSupport = 4,
        TeamSpirit = 5,
        NilNilInsurance = 6,
        Ooops = 7,
        WeAreUnstoppable = 8,
        GiveChance = 9,
        RedCardInsurance = 10,
        TeamPerfect = 11,
        Insurance = 12,
        StrengthInDiversity = 13,
        Premium = 14,
        FansSupportSmall = 15 /*DEPRECATED since 1.21*/,
        FansSupportMedium = 16 /*DEPRECATED since 1.21*/,
        FansSupportLarge = 17,
        CardInsurance = 18,
        PerfectTeam = 19,
        MultipleScorer = 20
    } // Caution: Based on machine QC data. Be careful when changing the values
    /// <summary>
    /// Coins = 3 and Coin = 7 are separate values and compare unequal. Empty = 0 is the unset
    /// default.
    /// </summary>
    public enum CardType { Empty = 0, Person = 1, Diamond = 2, Coins = 3, Card = 4, Locked = 5, Booster = 6, Coin = 7 }
    /// <summary>
    /// NotSet = 0 is declared last but is the unset default. The numbers rise from Scheduled to
    /// Cancelled.
    /// </summary>
    public enum CombinationStatus { Scheduled = 1, Starting = 2, Started = 3, Ended = 4, Cancelled = 5, NotSet = 0 }
    /// <summary>
    /// Numbers are not contiguous: 1, 2 and 4 have no member, so a range check over 3 to 9 admits
    /// undefined values.
    /// </summary>
    public enum CombinationType { DailySingleLeague = 3, VirtualFlash = 5, VirtualFast = 6, VirtualExtended = 7, VirtualDailySingleLeague = 8, DailySingleRescheduled = 9 }
    public enum CompetitionType
    {
        InternationalSuperCup = 1,
        InternationalCup = 2,
        DomesticSuperCup = 3,
        DomesticCup = 4,
        DomesticLeague = 5,
        /// <summary>
        /// e.g. Club Friendly (no competition tag)
        /// </summary>
        Unknown = 6
    }

    /// <summary>
    /// Used to filter contests when returning the contest list for a combination.
    /// </summary>
    public enum ContestStatus { Started = 1, NotStarted = 2 }

    /// <summary>
    /// Corresponds to the type of combination shown on the Contests List Screen. One combination type can contain many contest types.
    /// </summary>
    public enum ContestType { OneToTen = 1, Flash = 2, Fast = 3, Extended = 4, VirtualOneToTen = 5 }

    /// <summary>
    /// Numbers rise from Rookie to Pro, so within a band the digit runs backwards. For example,
    /// Striker5 (2) is below Striker1 (6), and a numeric comparison orders divisions from lowest to
    /// highest.
    /// </summary>
    public enum DivisionLevel
    {
        Rookie = 1,
        Striker5 = 2,
        Striker4 = 3,
        Striker3 = 4,
        Striker2 = 5,
        Striker1 = 6,
        Bronze5 = 7,
        Bronze4 = 8,
        Bronze3 = 9,
        Bronze2 = 10,
        Bronze1 = 11,
        Silver5 = 12,
        Silver4 = 13,
        Silver3 = 14,
        Silver2 = 15,
        Silver1 = 16,
        Gold5 = 17,
        Gold4 = 18,
        Gold3 = 19,
        Gold2 = 20,
        Gold1 = 21,
        Pro = 22
    }

    /// <summary>
    /// Completed is 0, so an unset FtueStatus reads as completed.
    /// </summary>
    public enum FtueStatus { Completed = 0, BuyContestPack = 1, AutoselectPlayers = 2, StartContest = 3 }

    /// <summary>
    /// Leagues per competition style
    /// </summary>
    public enum LeagueLevel { Rookie = 1, Striker = 2, Bronze = 3, Silver = 4, Gold = 5, Pro = 6, HallOfFame = 7, }

    /// <summary>
    /// Represents a type of event in a match, such as a goal or a card.
    /// </summary>
    public enum MatchEventType
    {
        /// <summary>
        /// Goal is 1 here, 4 in ContestEventType and 5 in VirtualMatchEventTypes, so event types
        /// convert only by name.
        /// </summary>
        Goal = 1,
        PenaltyGoal = 2,
        PenaltyShootoutGoal = 3,
        Assist = 4,
        YellowCard = 5,
        RedCard = 6,
        SecondYellowCard = 7,
        SubstituteIn = 8,
        SubstituteOut = 9,
        /// <summary>
        /// Refers to players in the home/away starting eleven and their formation.
        /// </summary>
        Lineup = 10,
        /// <summary>
        /// Refers to a player on the bench for the duration of the match.
        /// e.g. During a SubstituteIn/SubstituteOut event the player changes from a Lineup to a Substitute belonging to the same side.
        /// </summary>
        Substitute = 11
    }

    public enum MatchStatus { Scheduled = 1, Postponed = 2, Started = 3, Suspended = 4, Ended = 5, Cancelled = 6 }

    /// <summary>
    /// Coach is 6 here but 2 in PersonType, so the two do not convert by number.
    /// </summary>
    public enum PersonPosition { Goalkeeper = 1, Defender = 2, Midfielder = 3, Forward = 4, Unknown = 5, Coach = 6 }

    /// <summary>
    /// Represents a type of rarity of person. Also represents MaxRarity on Person, therefore included the Pack rarity.
    /// </summary>
    public enum PersonRarity
    {
        /// <summary>
        /// Unknown is 0, so an unset rarity reads as Unknown, not Common.
        /// </summary>
        Common = 1,
        Rare = 2,
        Top = 3,
        Legend = 4,
        Epic = 5,
        Legacy = 6,
        All = 7,
        Unknown = 0

    } // use depends on context //Caution: Based on machine QC data. Be careful changing the values


    public enum PersonType { Player = 1, Coach = 2, Unknown = 3 }


    /// <summary>
    /// Used to filter out which clubs or national teams are playing in a fixture or match, as windows openings are differing for the two TeamTypes.
    /// </summary>
    public enum TeamType { Club = 1, National = 2 }
}
