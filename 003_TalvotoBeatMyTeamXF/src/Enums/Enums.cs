namespace Talvoto.BeatMyTeam.XF.Enums
{
    /// <summary>
    /// How BMTNavigationService shows a view: in the page stack, or wrapped in CustomPopup.
    /// </summary>
    public enum PageType { Page, Popup }

    /// <summary>
    /// The first-time experience, in the order the steps are saved.
    /// </summary>
    public enum FTUESteps { New, FavoriteCompetition, OpenStarterPack, JoinGuide, JoinFirstTraining, BuyFirstContestPack, AutoSelect, Completed }

    /// <summary>
    /// The web game's state (MainPage's back key); Closed first, so no game is open by default.
    /// </summary>
    public enum PageStateType { Closed, Loading, Loaded }

    public enum SpecialOffersPopupType { All, StarterBundle, WeeklyBundle, PlayerUpgradeBundle }

    /// <summary>
    /// Matched case-insensitively against FeatureDto.FeatureName.
    /// </summary>
    public enum FeatureType { CheckForNewRelease, Collectibles }

    public enum DeckSortBy { Latest, Name, Team, GP, Average, Upgrade }

    public enum DeckSortByOrder { Ascending, Descending }

    /// <summary>
    /// Parsed by name from the contest hub's StatusChanged text.
    /// </summary>
    public enum ContestStatuses { Started, Ended }

    /// <summary>
    /// Parsed by name from the combination hub's StatusChanged text, and compared with
    /// CombinationStatusId.
    /// </summary>
    public enum CombinationStatuses { ScheduledDto = 1, UpcomingDto = 2, Started = 3 }

    public enum InventoryTab { Persons, Boosters, Packs }

    public enum UserType { }

    /// <summary>
    /// Compared with BeatMyTeamService.AdProviderTypeId.
    /// </summary>
    public enum AdProviderType { Tapsell = 1 }

    /// <summary>
    /// Compared with ContestTypeId: the two training types, Flash and Rush (ContestType).
    /// </summary>
    public enum ContestTypes { Standard = 2, Premium = 7 }

    public enum CollectiblesNetwork { Mumbai }

    /// <summary>
    /// Compared with BeatMyTeamService.ProviderTypeId.
    /// </summary>
    public enum ServiceProviderType { MyketBazzar = 5 }
}

namespace Talvoto.BeatMyTeam.XF
{
    /// <summary>
    /// The deployment the settings describe. Declared here, beside the app's root namespace, so
    /// that it is found before System.Environment.
    /// </summary>
    public enum Environment { Development, Production }
}
