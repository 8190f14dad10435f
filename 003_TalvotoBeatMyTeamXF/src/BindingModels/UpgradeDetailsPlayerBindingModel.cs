/*
 * Holds values for one card's upgrade screen without deriving any from another, so values that
 * belong together, such as UpgradePrice, MissingCoins and DiamondCost, must be kept in step by
 * whoever sets them. The two static members belong to the type rather than to a card, so every
 * instance sees and changes the same roll state.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    /// <summary>
    /// The upgrade screen of one player card: the card as shown before and after the upgrade, its
    /// price and the state of the goal-points roll. Every instance property notifies through
    /// SetProperty.
    /// </summary>
    public class UpgradeDetailsPlayerBindingModel : BindingModelBase
    {
        #region Static

        /// <summary>
        /// Shared with PersonUpgradeRollAnimateionConverter: the roll shows random goal points
        /// while IsRollingEnded is true, then shows NewGoalPoints once it is cleared.
        /// </summary>
        public static bool IsRollingEnded { get; set; }

        /// <summary>
        /// Being static, NewGoalPoints is shared by every instance, and as a plain auto-property,
        /// writing it raises no PropertyChanged. A binding only picks up a new value when something
        /// reads it again.
        /// </summary>
        public static int NewGoalPoints { get; set; }

        #endregion

        #region Members

        /// <summary>
        /// Nothing in this class copies values between this object and the display properties
        /// below, so replacing it leaves Name, Team, Level and the others unchanged.
        /// </summary>
        private InventoryPersonTestBinding _inventoryPersonBindingModel;
        public InventoryPersonTestBinding InventoryPersonBindingModel { get => _inventoryPersonBindingModel; set => SetProperty(ref _inventoryPersonBindingModel, value); }

        private string _playerImg;
        public string PlayerImg { get => _playerImg; set => SetProperty(ref _playerImg, value); }

        private string _name;
        public string Name { get => _name; set => SetProperty(ref _name, value); }

        private string _team;
        public string Team { get => _team; set => SetProperty(ref _team, value); }

        private string _competition;
        public string Competition { get => _competition; set => SetProperty(ref _competition, value); }

        private string _rarity;
        public string Rarity { get => _rarity; set => SetProperty(ref _rarity, value); }

        private string _avarage;
        public string Avarage { get => _avarage; set => SetProperty(ref _avarage, value); }

        private int _level;
        public int Level { get => _level; set => SetProperty(ref _level, value); }

        private int _nextLevel;
        public int NextLevel { get => _nextLevel; set => SetProperty(ref _nextLevel, value); }

        private bool _isCoach;
        public bool IsCoach { get => _isCoach; set => SetProperty(ref _isCoach, value); }

        private string _givenGps;
        public string GivenGps { get => _givenGps; set => SetProperty(ref _givenGps, value); }

        private double _upgradePrice;
        public double UpgradePrice { get => _upgradePrice; set => SetProperty(ref _upgradePrice, value); }

        private int _missingCoins;
        public int MissingCoins { get => _missingCoins; set => SetProperty(ref _missingCoins, value); }

        private int _diamondCost;
        public int DiamondCost { get => _diamondCost; set => SetProperty(ref _diamondCost, value); }

        private string _progressBarImage;
        public string ProgressBarImage { get => _progressBarImage; set => SetProperty(ref _progressBarImage, value); }

        private string _progressCardIcon;
        public string ProgressCardIcon { get => _progressCardIcon; set => SetProperty(ref _progressCardIcon, value); }

        private string _progressBarLabelColor;
        public string ProgressBarLabelColor { get => _progressBarLabelColor; set => SetProperty(ref _progressBarLabelColor, value); }

        private int _bonusGP;
        public int BonusGP { get => _bonusGP; set => SetProperty(ref _bonusGP, value); }

        /// <summary>
        /// Kept apart from BonusGP: setting BonusGP to zero does not hide the bonus, and this flag
        /// must be cleared on its own.
        /// </summary>
        private bool _isBonusVisible;
        public bool IsBonusVisible { get => _isBonusVisible; set => SetProperty(ref _isBonusVisible, value); }

        private bool _isLoaded;
        public bool IsLoaded { get => _isLoaded; set => SetProperty(ref _isLoaded, value); }

        /// <summary>
        /// This per-instance flag is separate from the static IsRollingEnded, and setting either
        /// one leaves the other unchanged.
        /// </summary>
        private bool _isRolling;
        public bool IsRolling { get => _isRolling; set => SetProperty(ref _isRolling, value); }

        /// <summary>
        /// The screen opens to upgrade the card, so the button shows until an upgrade hides it.
        /// </summary>
        private bool _upgradeButtonVisible = true;
        public bool UpgradeButtonVisible { get => _upgradeButtonVisible; set => SetProperty(ref _upgradeButtonVisible, value); }

        #endregion
    }
}
