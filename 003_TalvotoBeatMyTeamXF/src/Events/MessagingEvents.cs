/*
 * Holds the string keys that parts of the app share to name messages. Every property is static and
 * get-only, and each returns a literal identical to its own name. Property names in one class are
 * unique, so every key here is distinct from every other. Using a property instead of retyping its
 * text keeps the sending and receiving sides on the same key.
 */
namespace Talvoto.BeatMyTeam.XF.Events
{
    /// <summary>
    /// The class can be instantiated, but all of its members are static and are read through the
    /// type name. Because they are properties rather than const fields, none of them can appear in
    /// a switch case label or an attribute argument.
    /// </summary>
    public class MessagingEvents
    {
        /// <summary>
        /// Each getter returns the same literal on every call. String literals are interned, so
        /// repeated reads even give the same string instance.
        /// </summary>
        public static string CloseApp { get { return "CloseApp"; } }

        /// <summary>
        /// Renaming a property does not change its key unless the literal is edited too. Editing
        /// the literal changes the key for every user of that property at once.
        /// </summary>
        public static string UpdateUserName { get { return "UpdateUserName"; } }
        public static string SetMessageModal { get { return "SetMessageModal"; } }
        public static string SetBoosterInfoPopup { get { return "SetBoosterInfoPopup"; } }

        /// <summary>
        /// SetLoading, SetCoinInfo and SetPackInfo are three separate keys. A handler registered on
        /// one of them receives nothing sent under another.
        /// </summary>
        public static string SetLoading { get { return "SetLoading"; } }
        public static string SetCoinInfo { get { return "SetCoinInfo"; } }
        public static string SetPackInfo { get { return "SetPackInfo"; } }

        public static string UpdateAvatar { get { return "UpdateAvatar"; } }
        public static string SplashLoading { get { return "SplashLoading"; } }
        public static string SetPlayerInfo { get { return "SetPlayerInfo"; } }
        public static string SetOpeningPackItems { get { return "SetOpeningPackItems"; } }
        public static string SetDiamondInfo { get { return "SetDiamondInfo"; } }
        /// <summary>
        /// BackNavigation is a single fixed key. Code that matches on the raw text instead of this
        /// property must use exactly these characters, including their case.
        /// </summary>
        public static string BackNavigation { get { return "BackNavigation"; } }
        public static string SetUserProfile { get { return "SetUserProfile"; } }
        public static string SetJoinContest { get { return "SetJoinContest"; } }
        public static string JoinDeckContest { get { return "JoinDeckContest"; } }
        public static string UpdateContestStatus { get { return "UpdateContestStatus"; } }
        public static string SetMatchDetails { get { return "SetMatchDetails"; } }
        public static string EditDeckContest { get { return "EditDeckContest"; } }
        public static string ChangeAvatarTabs { get { return "ChangeAvatarTabs"; } }
        /// <summary>
        /// SetUpgradePerson here and SetUpgradePlayer further down are different strings. A message
        /// sent under one is not matched by code listening on the other.
        /// </summary>
        public static string SetUpgradePerson { get { return "SetUpgradePerson"; } }
        public static string SetPromoteDemote { get { return "SetPromoteDemote"; } }
        public static string UpdateLeaderboardScore { get { return "UpdateLeaderboardScore"; } }
        public static string ChangeCarouselView { get { return "ChangeCarouselView"; } }

        public static string SetNavigationService { get { return "SetNavigationService"; } }
        public static string ChangeMenuSelectedItem { get { return "ChangeMenuSelectedItem"; } }
        public static string SetUpgradeLevelAnimation { get { return "SetUpgradeLevelAnimation"; } }

        public static string SetStartedContest { get { return "SetStartedContest"; } }
        public static string RunTraining { get { return "RunTraining"; } }
        public static string UpdateMatchState { get { return "UpdateMatchState"; } }
        public static string UpdateMatchEvent { get { return "UpdateMatchEvent"; } }
        public static string UpdateDeckCardInfo { get { return "UpdateDeckCardInfo"; } }
        /// <summary>
        /// GoalAdded and VirtualContestGoalAdded, which appears further down, are separate keys. A
        /// handler for one does not see messages sent under the other.
        /// </summary>
        public static string GoalAdded { get { return "GoalAdded"; } }
        public static string ChangeDeckTab { get { return "ChangeDeckTab"; } }
        public static string SetTimerAnimation { get { return "SetTimerAnimation"; } }
        public static string SetUpgradePlayer { get { return "SetUpgradePlayer"; } }
        public static string SetNotificationPreferences { get { return "SetNotificationPreferences"; } }
        public static string SetContestEvent { get { return "SetContestEvent"; } }
        public static string SetNotificationBellCount { get { return "SetNotificationBellCount"; } }
        public static string SetMatchesPopup { get { return "SetMatchesPopup"; } }
        public static string SetDivisionChanged { get { return "SetDivisionChanged"; } }
        public static string DivisionInfoUpdated { get { return "DivisionInfoUpdated"; } }
        public static string UserLogin { get { return "UserLogin"; } }
        /// <summary>
        /// The literals for SetBellNotificantions and SetModalNotificantions are spelled exactly
        /// like their property names. Code that matches on the text must reproduce that spelling
        /// character for character.
        /// </summary>
        public static string SetBellNotificantions { get { return "SetBellNotificantions"; } }
        public static string SetModalNotificantions { get { return "SetModalNotificantions"; } }
        public static string UpdatePacks { get { return "UpdatePacks"; } }
        public static string UpdatePersons { get { return "UpdatePersons"; } }
        /// <summary>
        /// UnFollowedByAUser and FollowedByAUser differ from UnfollowedUser and FollowedUser
        /// further down, including the case of the letter F. All four are separate keys.
        /// </summary>
        public static string UnFollowedByAUser { get { return "UnFollowedByAUser"; } }
        public static string FollowedByAUser { get { return "FollowedByAUser"; } }

        /// <summary>
        /// These six mission keys are distinct strings. Even pairs whose names mirror each other,
        /// such as LoadMissions and MissionsLoaded, never match one another.
        /// </summary>
        public static string LoadMissions { get { return "LoadMissions"; } }
        public static string MissionsLoaded { get { return "MissionsLoaded"; } }
        public static string SkipMissionRequested { get { return "SkipMissionRequested"; } }
        public static string ClaimMissionRequested { get { return "ClaimMissionRequested"; } }
        public static string MissionChanged { get { return "MissionChanged"; } }
        public static string GoToPathRequested { get { return "GoToPathRequested"; } }

        public static string InventoryPersonScrollReset { get { return "InventoryPersonScrollReset"; } }

        public static string InventoryPersonsLoaded { get { return "InventoryPersonsLoaded"; } }

        public static string JoinedCombinationsRefreshed { get { return "JoinedCombinationsRefreshed"; } }

        public static string ChangeWeekDay { get { return "ChangeWeekDay"; } }
        public static string SetMenuContestCount { get { return "SetMenuContestCount"; } }
        public static string UpdateMenuContestCount { get { return "UpdateMenuContestCount"; } }

        /// <summary>
        /// These nine person and booster keys are all separate strings. A handler for
        /// InventoryPersonTapped receives nothing sent under InventoryPersonDoubleTapped or under
        /// any of the other keys in this group.
        /// </summary>
        public static string InventoryPersonTapped { get { return "InventoryPersonTapped"; } }
        public static string InventoryPersonDoubleTapped { get { return "InventoryPersonDoubleTapped"; } }
        public static string InventoryPersonCaptainTapped { get { return "InventoryPersonCaptainTapped"; } }
        public static string InventoryPersonRemoveTapped { get { return "InventoryPersonRemoveTapped"; } }
        public static string InventoryPersonAddTapped { get { return "InventoryPersonAddTapped"; } }
        public static string InventoryBoosterTapped { get { return "InventoryBoosterTapped"; } }
        public static string InventoryBoosterRemoveTapped { get { return "InventoryBoosterRemoveTapped"; } }
        public static string InventoryBoosterDoubleTapped { get { return "InventoryBoosterDoubleTapped"; } }
        public static string InventoryBoosterAddTapped { get { return "InventoryBoosterAddTapped"; } }

        /// <summary>
        /// The four keys that start with VirtualContest are each their own complete string. Sharing
        /// a prefix does not make any of them equal to another.
        /// </summary>
        public static string VirtualContestEventProcessorSetup { get { return "VirtualContestEventProcessorSetup"; } }
        public static string VirtualContestEventAdded { get { return "VirtualContestEventAdded"; } }
        public static string VirtualContestGoalAdded { get { return "VirtualContestGoalAdded"; } }
        public static string VirtualContestStatusChanged { get { return "VirtualContestStatusChanged"; } }

        public static string DeckBuyContestPack { get { return "DeckBuyContestPack"; } }
        public static string DeckAutoSelect { get { return "DeckAutoSelect"; } }
        public static string DeckShowShop { get { return "DeckShowShop"; } }

        public static string DeckShowMorePersons { get { return "DeckShowMorePersons"; } }
        public static string UpdateBoosterCount { get { return "UpdateBoosterCount"; } }
        public static string UpdateClaimWinnigs { get { return "UpdateClaimWinnigs"; } }
        public static string SetShopInit { get { return "SetShopInit"; } }
        public static string SetMainInit { get { return "SetMainInit"; } }
        public static string SetInventoryInit { get { return "SetInventoryInit"; } }
        public static string SetNewContestInit { get { return "SetNewContestInit"; } }
        /// <summary>
        /// CheckFanSupportBoosterCount and ReturnFanSupportBoosterCount are two distinct keys. Code
        /// listening for one of them is not reached by messages sent under the other.
        /// </summary>
        public static string CheckFanSupportBoosterCount { get { return "CheckFanSupportBoosterCount"; } }
        public static string ReturnFanSupportBoosterCount { get { return "ReturnFanSupportBoosterCount"; } }
        public static string StartTraining { get { return "StartTraining"; } }
        public static string JoinTraining { get { return "JoinTraining"; } }
        /// <summary>
        /// The literal for SetNewUpcommingContest keeps the same spelling as the property name, so
        /// a text search for "Upcoming" does not find this key.
        /// </summary>
        public static string SetNewUpcommingContest { get { return "SetNewUpcommingContest"; } }
        public static string ProgressTimeEnd { get { return "ProgressTimeEnd"; } }
        public static string UpdateCombinationStatus { get { return "UpdateCombinationStatus"; } }

        public static string NotificationGotIt { get { return "NotificationGotIt"; } }

        /// <summary>
        /// The six FTUE-prefixed keys are distinct from each other and from non-prefixed keys such
        /// as StartTraining and SetShopInit.
        /// </summary>
        public static string FTUEBuyPack { get { return "FTUEBuyPack"; } }
        public static string FTUEAutoSelect { get { return "FTUEAutoSelect"; } }
        public static string FTUEStartTraining { get { return "FTUEStartTraining"; } }
        public static string FTUENextCarousel { get { return "FTUENextCarousel"; } }
        public static string FTUEContestPackOpen { get { return "FTUEContestPackOpen"; } }
        public static string FTUESetInit { get { return "FTUESetInit"; } }
        public static string SetInventoryTab { get { return "SetInventoryTab"; } }

        public static string SetSpecialOffers { get { return "SetSpecialOffers"; } }
        public static string BuyBundle { get { return "BuyBundle"; } }
        public static string SetHeaderSpecialOffers { get { return "SetHeaderSpecialOffers"; } }
        public static string SetIsShop { get { return "SetIsShop"; } }
        public static string UpdateDynamicButtonText { get { return "UpdateDynamicButtonText"; } }

        public static string CloseDeckPage { get { return "CloseDeckPage"; } }
        public static string OnBoosterAdded { get { return "OnBoosterAdded"; } }
        public static string OnBoosterRemoved { get { return "OnBoosterRemoved"; } }
        /// <summary>
        /// AddClaimWinnigs and UpdateClaimWinnigs share a suffix spelled the same way in both, but
        /// they are different keys. ShowClaimWinnings, NavigateClaimWinnings and ClaimWinningsEnded
        /// further down use a different spelling of that word.
        /// </summary>
        public static string AddClaimWinnigs { get { return "AddClaimWinnigs"; } }
        public static string MissionStatusChanged { get { return "MissionStatusChanged"; } }
        public static string SetPlayerCountNewContest { get { return "SetPlayerCountNewContest"; } }
        public static string SetAnimateShop { get { return "SetAnimateShop"; } }
        public static string StartPackAnimation { get { return "StartPackAnimation"; } }
        public static string ContestTabsAction { get { return "ContestTabsAction"; } }
        public static string ChangeContestTab { get { return "ChangeContestTab"; } }
        public static string ChangeNewContestTab { get { return "ChangeNewContestTab"; } }
        public static string ChangeNextNewContestTab { get { return "ChangeNextNewContestTab"; } }
        public static string CheckTimer { get { return "CheckTimer"; } }
        public static string JoinAvailableContest { get { return "JoinAvailableContest"; } }
        /// <summary>
        /// DeckAddBooster, BuyDeckBooster, OnBoosterAdded and NewBoosterSelected are four separate
        /// keys. Each one must be used by name on both the sending and the receiving side.
        /// </summary>
        public static string DeckAddBooster { get { return "DeckAddBooster"; } }
        public static string ToggleDeckNotification { get { return "ToggleDeckNotification"; } }
        /// <summary>
        /// SetAvatarTabs and ChangeAvatarTabs, which appears earlier, are different keys.
        /// </summary>
        public static string SetAvatarTabs { get { return "SetAvatarTabs"; } }
        public static string SetTrainingInfoModal { get { return "SetTrainingInfoModal"; } }
        public static string SetContestInfoModal { get { return "SetContestInfoModal"; } }
        public static string RefreshDeckPage { get { return "RefreshDeckPage"; } }
        public static string SetCardBattle { get { return "SetCardBattle"; } }
        public static string CloseCardBattle { get { return "CloseCardBattle"; } }

        /// <summary>
        /// The literal for SetWeelkyBundleUI has the same letter order as its property name. A
        /// search for "Weekly" finds SetWeeklyBundleModel but not this key.
        /// </summary>
        public static string SetWeelkyBundleUI { get { return "SetWeelkyBundleUI"; } }
        public static string SetWeeklyBundleModel { get { return "SetWeeklyBundleModel"; } }
        public static string SetSettings { get { return "SetSettings"; } }
        public static string UpdateDeckPersons { get { return "UpdateDeckPersons"; } }
        public static string PersonsRefreshed { get { return "PersonsRefreshed"; } }
        public static string BoostersRefreshed { get { return "BoostersRefreshed"; } }
        public static string SetClaimWinningItems { get { return "SetClaimWinningItems"; } }

        public static string SelectFavoriteCompetition { get { return "SelectFavoriteCompetition"; } }
        /// <summary>
        /// NavigateUpgradeAll, InventoryUpgradeAll and NavigateDeckUpgradeAll are three separate
        /// keys.
        /// </summary>
        public static string NavigateUpgradeAll { get { return "NavigateUpgradeAll"; } }
        public static string BuyMissingCoins { get { return "BuyMissingCoins"; } }
        public static string InventoryUpgradeAll { get { return "InventoryUpgradeAll"; } }
        public static string ChangeFavoriteCompetitionImage { get { return "ChangeFavoriteCompetitionImage"; } }
        public static string SetChangeFavoriteCompetition { get { return "SetChangeFavoriteCompetition"; } }
        public static string SetDivisionLeaderboard { get { return "SetDivisionLeaderboard"; } }
        public static string ContestLeaderboardUpdated { get { return "ContestLeaderboardUpdated"; } }
        public static string SetFriendsLeaderboard { get { return "SetFriendsLeaderboard"; } }
        public static string NavigateDeckUpgradeAll { get { return "NavigateDeckUpgradeAll"; } }

        /// <summary>
        /// The literal NavigateDivisonLeaderboard matches its property name. A search for
        /// "Division" finds SetDivisionLeaderboard, SetDivisionChanged and DivisionInfoUpdated but
        /// not this key.
        /// </summary>
        public static string NavigateDivisonLeaderboard { get { return "NavigateDivisonLeaderboard"; } }
        public static string NavigateCardBattle { get { return "NavigateCardBattle"; } }
        public static string NavigateFuseCard { get { return "NavigateFuseCard"; } }

        public static string UnfollowedUser { get { return "UnfollowedUser"; } }
        public static string FollowedUser { get { return "FollowedUser"; } }

        //ChangeLanguage
        public static string SetChangeLanguage { get { return "SetChangeLanguage"; } }
        public static string SetFTUEWorkFlow { get { return "SetFTUEWorkFlow"; } }
        public static string GetFirstTraining { get { return "GetFirstTraining"; } }
        public static string ShowClaimWinnings { get { return "ShowClaimWinnings"; } }
        public static string ShowNextBundle { get { return "ShowNextBundle"; } }
        public static string NavigateTraining { get { return "NavigateTraining"; } }
        /// <summary>
        /// NavigateSpecificContest and NavigateSpecificContestRequest are different strings. The
        /// added suffix makes a separate key, so a handler for one never receives the other.
        /// </summary>
        public static string NavigateSpecificContest { get { return "NavigateSpecificContest"; } }
        public static string NavigateSpecificContestRequest { get { return "NavigateSpecificContestRequest"; } }
        public static string NavigateEditContest { get { return "NavigateEditContest"; } }
        public static string NavigateClaimWinnings { get { return "NavigateClaimWinnings"; } }
        public static string NavigateJoinDeck { get { return "NavigateJoinDeck"; } }
        public static string ClaimWinningsEnded { get { return "ClaimWinningsEnded"; } }
        public static string SetAdsRewards { get { return "SetAdsRewards"; } }
        public static string NavigateDiamondInfo { get { return "NavigateDiamondInfo"; } }
        /// <summary>
        /// NavigateCoinInfo and NavigateDiamondInfo are distinct from SetCoinInfo and
        /// SetDiamondInfo earlier in the class.
        /// </summary>
        public static string NavigateCoinInfo { get { return "NavigateCoinInfo"; } }
        public static string ShowTrainingAds { get { return "ShowTrainingAds"; } }
        public static string NavigateTrainingAds { get { return "NavigateTrainingAds"; } }
        public static string NavigateOpenPack { get { return "NavigateOpenPack"; } }
        public static string NavigateAdsPackOpen { get { return "NavigateAdsPackOpen"; } }
        public static string SkipMissionAds { get { return "SkipMissionAds"; } }
        public static string JoinNextTraining { get { return "JoinNextTraining"; } }
        public static string SetAvailableJoinContestCount { get { return "SetAvailableJoinContestCount"; } }

        public static string SetMainBundles { get { return "SetMainBundles"; } }
        public static string CheckMainBannerTimer { get { return "CheckMainBannerTimer"; } }
        public static string SetSpecialOffersPopup { get { return "SetSpecialOffersPopup"; } }
        public static string SetNotifications { get { return "SetNotifications"; } }
        public static string SetDiamondPosition { get { return "SetDiamondPosition"; } }
        public static string UpdateCurrentContest { get { return "UpdateCurrentContest"; } }
        public static string SetLoadingLogo { get { return "SetLoadingLogo"; } }
        /// <summary>
        /// The literal UpateWallet is spelled exactly like its property name, so text that reads
        /// "UpdateWallet" does not match it.
        /// </summary>
        public static string UpateWallet { get { return "UpateWallet"; } }
        public static string DeckInventoryUpdated { get { return "DeckInventoryUpdated"; } }
        public static string ShowStarterBundle { get { return "ShowStarterBundle"; } }
        public static string InternetConnectionStatusChanged { get { return "InternetConnectionStatusChanged"; } }
        public static string InitializeApplication { get { return "InitializeApplication"; } }
        public static string LoadTermsOfService { get { return "LoadTermsOfService"; } }
        public static string LoadPrivacy { get { return "LoadPrivacy"; } }
        public static string ScrollTopInventory { get { return "ScrollTopInventory"; } }
        public static string NewBoosterSelected { get { return "NewBoosterSelected"; } }
        public static string DeckClosing { get { return "DeckClosing"; } }
        public static string NewPersonSelected { get { return "NewPersonSelected"; } }
        public static string ClaimTenGoalPack { get { return "ClaimTenGoalPack"; } }
        public static string NavigateLoginQuestion { get { return "NavigateLoginQuestion"; } }
        public static string BuyDeckBooster { get { return "BuyDeckBooster"; } }
        /// <summary>
        /// Any new key added here should keep the rule that its literal equals its property name.
        /// That rule is what guarantees every key in the class is distinct.
        /// </summary>
        public static string ClaimNFTClosing { get { return "ClaimNFTClosing"; } }
    }

}
