/*
 * Maps a PlayerUpgradeContent DTO into a bindable player-upgrade entry. The constructor copies
 * identity, level and upgrade requirements straight into the backing fields. It also deserializes
 * the embedded InventoryPerson JSON into an InventoryPersonDto, wrapped by
 * InventoryPersonTestBinding. PurchasePrice is the one value it leaves unset; BundleBindingModel
 * assigns it right after construction from its own formatted price.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Newtonsoft.Json;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PlayerUpgradeContentBindingModel : BindingModelBase
    {
        private long _id;
        public long Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        private string _optaId;
        public string OptaId
        {
            get => _optaId;
            set => SetProperty(ref _optaId, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private bool _isCoach;
        public bool IsCoach
        {
            get => _isCoach;
            set => SetProperty(ref _isCoach, value);
        }

        /// <summary>
        /// Built from JSON text rather than a nested object, so content.InventoryPerson must hold
        /// serialized InventoryPersonDto data that JsonConvert can read, or the constructor fails.
        /// </summary>
        private InventoryPersonTestBinding _inventoryPerson;
        public InventoryPersonTestBinding InventoryPerson
        {
            get => _inventoryPerson;
            set => SetProperty(ref _inventoryPerson, value);
        }

        /// <summary>
        /// Holds display text, not an amount, so it matches whatever format the owning bundle
        /// produced, such as "1,500" or "4.99".
        /// </summary>
        private string _purchasePrice;
        public string PurchasePrice
        {
            get => _purchasePrice;
            set => SetProperty(ref _purchasePrice, value);
        }

        private PlayerLevel _upgradeLevel;
        public PlayerLevel UpgradeLevel
        {
            get => _upgradeLevel;
            set => SetProperty(ref _upgradeLevel, value);
        }

        /// <summary>
        /// The coins and copies the upgrade requires, taken from the content as given, with no
        /// checks here.
        /// </summary>
        private int _upgradeRequiredCoins;
        public int UpgradeRequiredCoins
        {
            get => _upgradeRequiredCoins;
            set => SetProperty(ref _upgradeRequiredCoins, value);
        }

        private int _upgradeRequiredCopies;
        public int UpgradeRequiredCopies
        {
            get => _upgradeRequiredCopies;
            set => SetProperty(ref _upgradeRequiredCopies, value);
        }

        /// <summary>
        /// Minimum and maximum goal points for the upgrade level. Both are copied as received, with
        /// no check that the minimum is not above the maximum.
        /// </summary>
        private int _upgradeLevelMinGoalPoints;
        public int UpgradeLevelMinGoalPoints
        {
            get => _upgradeLevelMinGoalPoints;
            set => SetProperty(ref _upgradeLevelMinGoalPoints, value);
        }

        private int _upgradeLevelMaxGoalPoints;
        public int UpgradeLevelMaxGoalPoints
        {
            get => _upgradeLevelMaxGoalPoints;
            set => SetProperty(ref _upgradeLevelMaxGoalPoints, value);
        }

        /// <summary>
        /// Both ends of the team multiplier range are nullable, so either bound may be missing,
        /// while the goal points are always present.
        /// </summary>
        private double? _upgradeLevelMinTeamMultiplier;
        public double? UpgradeLevelMinTeamMultiplier
        {
            get => _upgradeLevelMinTeamMultiplier;
            set => SetProperty(ref _upgradeLevelMinTeamMultiplier, value);
        }

        private double? _upgradeLevelMaxTeamMultiplier;
        public double? UpgradeLevelMaxTeamMultiplier
        {
            get => _upgradeLevelMaxTeamMultiplier;
            set => SetProperty(ref _upgradeLevelMaxTeamMultiplier, value);
        }

        public PlayerUpgradeContentBindingModel(PlayerUpgradeContent content)
        {
            // Fields are assigned directly, so construction skips SetProperty. Only later
            // assignments through the properties, such as PurchasePrice, use it.
            _id = content.Id;
            _optaId = content.OptaId;
            _name = content.Name;
            _isCoach = content.IsCoach;
            _inventoryPerson = new InventoryPersonTestBinding(JsonConvert.DeserializeObject<InventoryPersonDto>(content.InventoryPerson));
            _upgradeLevel = content.UpgradeLevel;
            _upgradeRequiredCoins = content.UpgradeRequiredCoins;
            _upgradeRequiredCopies = content.UpgradeRequiredCopies;
            _upgradeLevelMinGoalPoints = content.UpgradeLevelMinGoalPoints;
            _upgradeLevelMaxGoalPoints = content.UpgradeLevelMaxGoalPoints;
            _upgradeLevelMinTeamMultiplier = content.UpgradeLevelMinTeamMultiplier;
            _upgradeLevelMaxTeamMultiplier = content.UpgradeLevelMaxTeamMultiplier;
        }
    }
}
