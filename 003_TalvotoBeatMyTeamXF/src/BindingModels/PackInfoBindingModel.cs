/*
 * Holds the display state of one card pack for data binding: counts, prices, icon and name, plus a
 * set of visibility flags that decide which labels, buttons and card rows a view shows. Most
 * properties store into a private field through the base class's SetProperty, while Id, PackId and
 * Closed are plain auto-properties that skip it. The constructor sets the starting view state: a
 * new pack shows its open control and grid and hides both time displays until a caller changes
 * them.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PackInfoBindingModel : BindingModelBase
    {
        #region Members

        private bool _isInventoryPack = false;
        private int _cost;
        private string _name;
        private string _coins;
        private int _cardsNum;
        /// <summary>
        /// Nullable, so a pack with no combination keeps null rather than zero.
        /// </summary>
        private long? _combinationId;
        private int _topCards;
        private bool _isTrainingPack;
        private int _rareCards;
        private int _legendCards;
        private string _diamonds;
        private string _icon;
        private bool _timeVisibility;
        private bool _openIsVisible;
        private string _unlockDateTime;
        private string _personCardsNum;
        /// <summary>
        /// Public, so a direct write to this field changes CloseIsVisible without the SetProperty
        /// call that the property setter makes.
        /// </summary>
        public bool _CloseIsVisible;
        #endregion

        public bool IsInventoryPack
        {
            set => SetProperty(ref _isInventoryPack, value);
            get => _isInventoryPack;
        }
        public bool IsTrainingPack
        {
            set => SetProperty(ref _isTrainingPack, value);
            get => _isTrainingPack;
        }
        public long? CombinationId
        {
            set => SetProperty(ref _combinationId, value);
            get => _combinationId;
        }
        public string Icon
        {
            set => SetProperty(ref _icon, value);
            get => _icon;
        }
        public bool OpenIsVisible
        {
            set => SetProperty(ref _openIsVisible, value);
            get => _openIsVisible;
        }
        public string Name
        {
            set => SetProperty(ref _name, value);
            get => _name;
        }
        public string Coins
        {
            set => SetProperty(ref _coins, value);
            get => _coins;
        }
        public string Diamonds
        {
            set => SetProperty(ref _diamonds, value);
            get => _diamonds;
        }
        public int CardsNum
        {
            set => SetProperty(ref _cardsNum, value);
            get => _cardsNum;
        }
        public string PersonCardsNum
        {
            set => SetProperty(ref _personCardsNum, value);
            get => _personCardsNum;
        }
        public int RareCards
        {
            set => SetProperty(ref _rareCards, value);
            get => _rareCards;
        }
        public int TopCards
        {
            set => SetProperty(ref _topCards, value);
            get => _topCards;
        }
        public int LegendCards
        {
            set => SetProperty(ref _legendCards, value);
            get => _legendCards;
        }
        public int Cost
        {
            set => SetProperty(ref _cost, value);
            get => _cost;
        }

        public string UnlockingDateTime
        {
            set => SetProperty(ref _unlockDateTime, value);
            get => _unlockDateTime;
        }

        private PackType _type;
        public PackType Type
        {
            set => SetProperty(ref _type, value);
            get => _type;
        }

        /// <summary>
        /// Backed by _labelUnlockingTimeVisibility, which is declared near the end of the class.
        /// Field order does not matter in C#, so the constructor can already set it.
        /// </summary>
        public bool LabelUnlockingTimeVisibility
        {
            set => SetProperty(ref _labelUnlockingTimeVisibility, value);
            get => _labelUnlockingTimeVisibility;
        }

        public bool TimeVisibility
        {
            set => SetProperty(ref _timeVisibility, value);
            get => _timeVisibility;
        }

        private bool _LegendCardVisibility;
        public bool LegendCardVisibility
        {
            set => SetProperty(ref _LegendCardVisibility, value);
            get => _LegendCardVisibility;
        }

        private bool _TopCardVisibility;
        public bool TopCardVisibility
        {
            set => SetProperty(ref _TopCardVisibility, value);
            get => _TopCardVisibility;
        }

        private bool _RareCardVisibility;
        public bool RareCardVisibility
        {
            set => SetProperty(ref _RareCardVisibility, value);
            get => _RareCardVisibility;
        }
        /// <summary>
        /// Only code in the same assembly can set Id and PackId, and neither goes through
        /// SetProperty.
        /// </summary>
        public long Id { get; internal set; }

        public long PackId { get; internal set; }

        /// <summary>
        /// Plain auto-property: changing Closed makes no SetProperty call, unlike CloseIsVisible
        /// below.
        /// </summary>
        public bool Closed { get; set; }

        private bool _IsContainsGrid;
        public bool IsContainsGrid
        {
            set => SetProperty(ref _IsContainsGrid, value);
            get => _IsContainsGrid;
        }

        public bool CloseIsVisible
        {
            set => SetProperty(ref _CloseIsVisible, value);
            get => _CloseIsVisible;
        }

        private bool _labelUnlockingTimeVisibility;

        /// <summary>
        /// The false assignments equal the field defaults but still pass through SetProperty.
        /// OpenIsVisible and IsContainsGrid are the two values that actually change the starting
        /// state.
        /// </summary>
        public PackInfoBindingModel()
        {
            OpenIsVisible = true;
            TimeVisibility = false;
            IsContainsGrid = true;
            LabelUnlockingTimeVisibility = false;
        }
    }
}
