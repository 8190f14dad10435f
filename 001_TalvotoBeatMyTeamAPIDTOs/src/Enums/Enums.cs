using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.API.DTOs.Enums
{
    public enum BoosterPurchaseCurrency
    {
        Diamond = 1,
        FansSupportSmallBooster = 2,
        FansSupportMediumBooster = 3,
        Diamonds = Diamond,
        DiamondOne = 4,
        FansSupportOne = 5,
        FansSupportTwo = 6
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
        // Other spellings sit beside the member they equal, placed so that Enum.ToString prints that member's name.
        FanSupport = FansSupport,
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
        // The fan-support tiers won in trainings (BoosterInfo trades one tier for the next).
        FanSupportSmall = FansSupportSmall, TrainingRole1SmallSupporterBooster = FansSupportSmall,
        FansSupportSmall = 15 /*DEPRECATED since 1.21*/,
        FanSupportMedium = FansSupportMedium, TrainingRole1MediumSupporterBooster = FansSupportMedium,
        FansSupportMedium = 16 /*DEPRECATED since 1.21*/,
        FanSupportLarge = FansSupportLarge, TrainingRole1LargeSupporterBooster = FansSupportLarge,
        FansSupportLarge = 17,
        CardInsurance = 18,
        PerfectTeam = 19,
        MultipleScorer = 20,
        OffensiveDoubleChance = 21,
        HighestConfidence = 22,
        DivisionFanSupport = 23,
        StarFilter = 24,
        Fist = 25,
        Fire = 26,
        Veil = 27,
        Synergy = 28,
        TakeIt = 29,
        ScoreTeamPlayerLegendary = 30,
        Alliance = 31,
        AllNonLegendaryPlayers = 32,
        PlayerInCompetingSport = 33,
        RookUp = 34,
        TeamWork = 35,
        TreasureHunt = 36,
        WinningMatchReward = 40,
        RecurrentWinningMatchReward = 41,
        RecurrentWinningMatch2Reward = 42,
        SilverSuperPack_1 = 43,
        TopPack_2 = 44,
        GoldenSuperPack_3 = 45,
        BondzeSuperPack_6 = 46,
        StadiumPack_7 = 47,
        ChampionPack_10 = 48,
        SmallFanSurprisePack_11 = 49,
        MediumFanSurprisePack_12 = 50,
        LargeFanSurprisePack_13 = 51
    } // Caution: Based on machine QC data. Be careful when changing the values
    /// <summary>
    /// Coins = 3 and Coin = 7 are separate values and compare unequal. Empty = 0 is the unset
    /// default.
    /// </summary>
    public enum CardType { Empty = 0, Person = 1, Diamond = 2, Coins = 3, Card = 4, Locked = 5, Booster = 6, Coin = 7,
        None = 8, Dummy = 9, Player = 10, PlayerCard = 11, PlayerInventory = 12, PersonEmpty = 13, PersonInventory = 14,
        LeaguePlayer = 15, LeagueBooster = 16, CompetitionPlayer = 17, CompetitionBooster = 18, ContestBooster = 19,
        Champion = 20, Coach = 21, Gems = 22, Priority = 23, HorizontalPriority = 24, BalanceFinancing = 25, Photo = 26 }
    /// <summary>
    /// NotSet = 0 is declared last but is the unset default. The numbers rise from Scheduled to
    /// Cancelled.
    /// </summary>
    public enum CombinationStatus { Scheduled = 1, Starting = 2, Started = 3, Ended = 4, Cancelled = 5, NotSet = 0,
        NoCombination = 6, NotExist = 7, Creating = 8, Published = 9, Opened = 10, Pending = 11, Filling = 12, Filled = 13,
        SettingUp = 14, Submitted = 15, Upcoming = 16, Active = 17, Finished = 20,
        // The app's names for a running and a finished combination.
        Ongoing = Started, Closed = Ended }
    /// <summary>
    /// Numbers are not contiguous: 1, 2 and 4 have no member, so a range check over 3 to 9 admits
    /// undefined values.
    /// </summary>
    public enum CombinationType { DailySingleLeague = 3, VirtualFlash = 5, VirtualFast = 6, VirtualExtended = 7, VirtualDailySingleLeague = 8, DailySingleRescheduled = 9,
        Daily = 10, Weekly = 11, Flash = 12, Rush = 13, FirstHalf = 14, FlashLineUpOptimization = 15,
        ClassicContestMidweekSat20_23 = 16, VirtualMidweek = 17, VirtualMidweekSat20_23 = 18 }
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
        Unknown = 6,
        Division = 7,
        Cup = 8,
        International = 9,
        NationalChampionship = 10,
        InternationalChampionship = 11
    }

    /// <summary>
    /// Used to filter contests when returning the contest list for a combination.
    /// </summary>
    public enum ContestStatus { Started = 1, NotStarted = 2 }

    /// <summary>
    /// Corresponds to the type of combination shown on the Contests List Screen. One combination type can contain many contest types.
    /// </summary>
    public enum ContestType { OneToTen = 1, Flash = 2, Fast = 3, Extended = 4, VirtualOneToTen = 5, Real = 6, Rush = 7, FirstHalf = 8, FlashLineUpOptimization = 9 }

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
        Pro = 22,
        Holland2 = 23,
        Eredivise = 24,
        Championship = 25,
        LaLiga2 = 26,
        Ligue2 = 27,
        Bundesliga2 = 28,
        SerieA = 29,
        Liga_Nos = 30,
        Liga_MX = 31,
        Bundesliga1 = 32,
        SuperLig = 33,
        PremierLeague = 34,
        La_Liga = 35,
        Ligue1 = 36,
        KylinCup = 37,
        SpringCup = 38,
        DragonCup = 39,
        GoldCup = 40,
        PlatinumCup = 41,
        DiamondCup = 42,
        ChampionsCup = 43,
        ONE = 45,
        HALL_OF_FAME = 46
    }

    /// <summary>
    /// Completed is 0, so an unset FtueStatus reads as completed.
    /// </summary>
    public enum FtueStatus { Completed = 0, BuyContestPack = 1, AutoselectPlayers = 2, StartContest = 3, Ended = 4, None = 5, Skipped = 6 }

    /// <summary>
    /// Leagues per competition style
    /// </summary>
    public enum LeagueLevel { Rookie = 1, Striker = 2, Bronze = 3, Silver = 4, Gold = 5, Pro = 6, HallOfFame = 7,
        Platinum = 8, Diamond = 9, Master = 10, GrandMaster = 11, Elite = 12, Winning = 13, }

    /// <summary>
    /// A way of signing in: the login screen enables one button per provider listed in the app's
    /// settings, and a profile lists the providers linked to it.
    /// </summary>
    public enum LoginProvider { UsernamePassword = 1, Facebook = 2, Google = 3, Guest = 4, CafeBazaar = 5 }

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
        Substitute = 11,
        SubstitutionIn = SubstituteIn,
        SubstitutionOut = SubstituteOut,
        OwnGoal = 12,
        Penalty = 13,
        SubstitutionIn_Injury = 14
    }

    public enum MatchStatus { Scheduled = 1, Postponed = 2, Started = 3, Suspended = 4, Ended = 5, Cancelled = 6,
        SCHEDULED = Scheduled, Canceled = Cancelled,
        Running = 7, Ongoing = 8, INPROGRESS = 9, HT_END = 10, ET_END = 11, PEN_END = 12, MATCH_END = 13, Finished = 14, Completed = 15 }

    /// <summary>
    /// Coach is 6 here but 2 in PersonType, so the two do not convert by number.
    /// </summary>
    public enum PersonPosition { Goalkeeper = 1, Defender = 2, Midfielder = 3, Forward = 4, Unknown = 5, Coach = 6, UnknownPosition = Unknown, Trainer = 7, League = 8 }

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
        Unknown = 0,
        // Other spellings sit beside the member they equal, placed so that Enum.ToString prints that member's name.
        common = Common,
        Default = 8,
        Normal = 9,
        bronze = Bronze,
        Bronze = 10,
        Silver = 11,
        silver = Silver,
        Gold = 12,
        gold = Gold,
        Diamond = 13,
        Prime = 14,
        Legendary = 15,
        legendary = Legendary,
        Mixed = 16,
        League = 17,
        League5 = 18,
        none = 19,
        landmark = 20

    } // use depends on context //Caution: Based on machine QC data. Be careful changing the values


    public enum PersonType { Player = 1, Coach = 2, Unknown = 3, Trainer = 4, TrainerAtheletic = 5, POleFootballer = 6 }


    /// <summary>
    /// Used to filter out which clubs or national teams are playing in a fixture or match, as windows openings are differing for the two TeamTypes.
    /// </summary>
    public enum TeamType { Club = 1, National = 2, Player = 3, Manager = 4 }
}
