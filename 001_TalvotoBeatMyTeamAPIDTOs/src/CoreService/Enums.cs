/*
 * Declares the numeric codes the core service uses for packs, prizes, currencies, medals,
 * inventory-person levels, purchase outcomes and similar choices. Each enum only maps names to
 * fixed integers. Several give extra names to an existing value, so two names can stand for one
 * number. Numbering is not shared between enums: similar names can carry different values in
 * different enums, so a cast from one enum to another keeps the number, not the meaning.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    /// <summary>
    /// Empty is 0, so it is the value of an unset BattleType.
    /// </summary>
    public enum BattleType { Empty = 0, Won = 1, Held = 2, Lost = 3 }
    public enum MissionReward { Diamond = 1 }
    public enum MissionType { ScoreGoals = 1, WinMedals = 2, JoinContests = 3 }
    public enum PackUnlockCurrency { Diamond = 1 }
    /// <summary>
    /// A member may refer to one declared after it, as PersonStarterPack = Starter does, and both
    /// are 1; PersonTopPack equals Top at 5. PersonCardPack is not an alias but a value of its own,
    /// 21.
    /// </summary>
    public enum PackType
    {
        // Other spellings sit beside the member they equal, placed so that Enum.ToString prints that member's name.
        PersonStarterPack = Starter,
        Starter = 1 /*DEPRECATED*/,
        StarterJoin = 2 /*DEPRECATED*/,
        Free = 3,
        PersonBeatPack = Beat,
        Beat = 4 /*DEPRECATED*/,
        Top = 5,
        PersonTopPack = Top,
        Super = 6,
        PersonSuperPack = Super,
        Mega = 7,
        PersonMegaPack = Mega,
        PersonContentPack = Contest,
        Contest = 8,
        PersonRescuePack = Rescue,
        Rescue = 9,
        Combination = 10,
        PersonCombinationPack = Combination,
        Retention = 11,
        SpecialOffer1 = 12,
        SpecialOffer2 = 13,
        SpecialOffer3 = 14,
        PersonSteadyPack = Steady,
        Steady = 15,
        Welcome = 16,
        Classic = 17,
        Extra = 18,
        Ultra = 19,
        TenGoal = 20,
        PersonCardPack = 21,
        Booster = 22,
        Bronze = 23,
        Silver = 24,
        Gold = 25,
        Diamond = 26,
        Legend = 27,
        League = 28,
        Nakkipaketti = 29
    }
    /// <summary>
    /// MedalType counts from Gold = 0, while Medal below counts from Gold = 1, so casting
    /// MedalType.Silver (1) to Medal gives Medal.Gold.
    /// </summary>
    public enum MedalType { Gold = 0, Silver = 1, Bronze = 2 }
    /// <summary>
    /// Value 61 is skipped between DiamondPack (60) and SilverSuperPack (62), so
    /// Enum.IsDefined(typeof(PrizeType), 61) is false and a cast of 61 has no name.
    /// </summary>
    public enum PrizeType
    {
        BeatPack /*DEPRECATED*/ = 1,
        FreePack = 2,
        TopPack = 3,
        Gp = 4,
        Hc = 5,
        // Other spellings sit beside the member they equal, placed so that Enum.ToString prints that member's name.
        HardCurrency = Hc,
        SoftCurrency = Sc,
        Sc = 6,
        DoubleScorerBooster = 7,
        DoubleScorer = DoubleScorerBooster,
        ConfidenceBooster = 8,
        YCInsurance = YellowCardInsuranceBooster,
        YellowCardInsuranceBooster = 9,
        FansSupportBooster = 10,
        TeamSpiritBooster = 11,
        NilNilInsuranceBooster = 12,
        OoopsBooster = 13,
        Ooops = OoopsBooster,
        WeareunstoppableBooster = 14,
        GivethemachanceBooster = 15,
        GiveChance = GivethemachanceBooster,
        RedCardInsuranceBooster = 16,
        TeamPerfect = TeamPerfectBooster,
        TeamPerfectBooster = 17,
        InsuranceBooster = 18,
        Insurance = InsuranceBooster,
        StrengthindiversityBooster = 19,
        PremiumBooster = 20,
        SuperPack = 21,
        MegaPack = 22,
        RescuePack = 23,
        SteadyPack = 24,
        RetentionPack = 25,
        WcPack = 26, //DEPRECATED since 1.10.0
        FansSupportSmallBooster = 27,
        FansSupportMediumBooster = 28,
        FansSupportLargeBooster = 29,
        PlayerCard = 30,
        TenGoalPack = 31,
        BmtPack = TenGoalPack,
        CardInsuranceBooster = 32,
        PerfectTeamBooster = 33,
        MultipleScorerBooster = 34,
        MultipleScorer = MultipleScorerBooster,
        CollectiblePlayerCard = 35,
        CollectibleCard = 36,
        Coin = 37,
        Coins = Coin,
        Diamond = 38,
        Dust = 39,
        ScorePoints = 40,
        Pack = 41,
        Person = 42,
        FreePerson = 43,
        TopPerson = 44,
        SuperPerson = 45,
        MegaPerson = 46,
        BeatPerson = 47,
        SteadyPerson = 48,
        RescuePerson = 49,
        ThrillerPerson = 50,
        OoopsPerson = 51,
        CaptainCharismaSmall = 52,
        CaptainCharismaMedium = 53,
        CaptainCharismaLarge = 54,
        Goalstopper = 55,
        StrengthInTeamVariety = 56,
        HoldPremium = 57,
        TeamPerfectOld = 58,
        CoinPack = 59,
        DiamondPack = 60,
        SilverSuperPack = 62,
        GoldSuperPack = 63,
        BondzeSuperPack = 64,
        SmallFanSurprisePack = 65,
        MediumFanSurprisePack = 66,
        LargeFanSurprisePack = 67,
        WallOfFame = 68,
        StadiumPack = 69,
        ChampionPack = 70,
        FanChosenPack = 71,
        MissionCollectible = 72,
        MissionCollectibleV2 = 73,
        Ad3 = 74,
        Ad3x2 = 75,
        Ad5 = 76,
        Ad10 = 77,
    } //Caution: Based on machine QC data. Be careful when changing the values

    /// <summary>
    /// Values 8 and 10 to 15 have no name. Several aliases collapse onto PlayerCard (4), so
    /// PersonPack, Persons and InventoryPerson all equal it.
    /// </summary>
    public enum PrizeTypeCategory
    {
        Pack = 1,
        Currency = 2,
        Booster = 3,
        PlayerCard = 4,
        GP = 5,
        Unknown = 6,
        Collectible = 7,
        // The names the app's screens use for the categories GetCategory returns.
        Packs = Pack,
        Boosters = Booster,
        Coins = Currency,
        MatchCurrency = 9,
        Medals = GP,
        CardPack = Pack,
        BoosterPack = Booster,
        PersonPack = PlayerCard,
        Persons = PlayerCard,
        InventoryPerson = PlayerCard,
        ItemCollectible = 16,
        PlayerCollectible = 17,
    }

    /// <summary>
    /// Level1 to Level10 carry the same numbers as the bundle PlayerLevel, so a cast keeps the
    /// level. HighLevel, M and Xp (11 to 13) have no PlayerLevel counterpart.
    /// </summary>
    public enum InventoryPersonLevel
    {
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        Level9 = 9,
        Level10 = 10,
        HighLevel = 11,
        M = 12,
        Xp = 13
    }

    public enum InventoryPersonUpgradeCurrency
    {
        Coin = 1
    }

    /// <summary>
    /// Succeeded is 0, so an unset status reads as success. NotEnoughCoins is 2 here but 1 in
    /// UpgradeInventoryPersonsToMaxStatus, so a value cannot be cast from one of these enums to the
    /// other.
    /// </summary>
    public enum UpgradeInventoryPersonStatus
    {
        Succeeded = 0,
        NotUpgradable = 1,
        NotEnoughCoins = 2,
        Success = Succeeded
    }

    public enum UpgradeInventoryPersonsToMaxStatus
    {
        Succeeded = 0,
        NotEnoughCoins = 1,
        Ok = Succeeded,
        Success = Succeeded,
        InsufficientCoinsError = NotEnoughCoins,
    }
    public enum Medal { Gold = 1, Silver = 2, Bronze = 3 }

    public enum MatchesType { Home = 0, Away = 1 }

    public enum AvatarType
    {
        Object = 0,
        Male = 1,
        Female = 2
    }

    /// <summary>
    /// Succeeded, Ok and Success are all 0, which is also the default value.
    /// </summary>
    public enum BuyBoosterStatus
    {
        Succeeded = 0,
        NotEnoughDiamonds = 1,
        NotEnoughFSS = 2,
        NotEnoughFSM = 3,
        Ok = Succeeded,
        Success = Succeeded
    }

    /// <summary>
    /// Diamond is 2 here but 1 in PackPurchaseCurrency and PackUnlockCurrency, so a currency value
    /// must be read with its own enum.
    /// </summary>
    public enum Currency
    {
        Coin = 1,
        Diamond = 2,
        USD = 3,
        FansSupportSmallBooster = 4,
        FansSupportMediumBooster = 5,
        Diamonds = Diamond
    }

    public enum ChangeFavoriteCompetitionStatus { Succeeded = 0, NotEnoughFunds = 1 }

    public enum DeckCardOuterType
    {
        UpgradeableWithCaptain = 1,
        UpgradeableWithoutCaptain = 2,
        NonUpgradeableWithCaptain = 3,
        NonUpgradeableWithoutCaptain = 4
    }

    public enum LeagueType { Null = 0, Amateur = 1, Beginner = 2, Expert = 3, Master = 4, Veteran = 5 }
    public enum LoginState { UserDoesNotExist = 1, LoginSuccessfull = 2, LoginFailed = 3 }

    public enum PackPurchaseCurrency
    {
        Diamond = 1,
        Euro = 2
    }

    /// <summary>
    /// Numbering starts at Top = 0, unlike PackType, where Top is 5. ContestPack equals Contest at
    /// 3.
    /// </summary>
    public enum ShopPersonPackType { Top = 0, Super = 1, Mega = 2, Contest = 3, ContestPack = Contest }

}
