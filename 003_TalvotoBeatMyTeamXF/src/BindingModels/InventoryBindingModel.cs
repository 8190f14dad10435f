/*
 * Holds the inventory screen state: which of the persons, boosters and packs tabs is active, the
 * carousel position, upgrade totals, leaderboard points and paging values. The constructor fills
 * CarouselBindingModel with one carousel model per tab in a fixed order, and the three typed
 * accessors read those slots by index. Persons is the tab active at start.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryBindingModel : BindingModelBase
    {
        #region Fields
        
        private bool _tabPacksIsActive;
        private bool _tabPersonsIsActive;
        private int _carouseViewPosition;
        private bool _tabBoostersIsActive;
        private int _LeaderboardPoints;
        private string _TotalUpgradeableCost;

        /// <summary>
        /// The cost and the count are both held as preformatted strings, not numbers.
        /// </summary>
        public string TotalUpgradeableCost
        {
            get { return _TotalUpgradeableCost; }
            set { SetProperty(ref _TotalUpgradeableCost, value); }
        }
        private string _TotalUpgradeableCount;

        public string TotalUpgradeableCount
        {
            get { return _TotalUpgradeableCount; }
            set { SetProperty(ref _TotalUpgradeableCount, value); }
        }


        #endregion
        #region Properties
        public bool TabPacksIsActive
        {
            get
            {
                return _tabPacksIsActive;
            }
            set
            {
                SetProperty(ref _tabPacksIsActive, value);
            }
        }
        public bool TabPersonsIsActive
        {
            get
            {
                return _tabPersonsIsActive;
            }
            set
            {
                SetProperty(ref _tabPersonsIsActive, value);
            }
        }
        public int CarouseViewPosition
        {
            get
            {
                return _carouseViewPosition;
            }
            set
            {
                SetProperty(ref _carouseViewPosition, value);
            }
        }
        public bool TabBoostersIsActive
        {
            get
            {
                return _tabBoostersIsActive;
            }
            set
            {
                SetProperty(ref _tabBoostersIsActive, value);
            }
        }

        /// <summary>
        /// Get-only and filled once in the constructor; the accessors below depend on the order
        /// persons, boosters, packs.
        /// </summary>
        public ObservableCollection<object> CarouselBindingModel { get; }
        public InventoryPackCarouselBindingModel PackCarouseBindingModel
        {
            get
            {
                // Slot 2 is the pack carousel. If the slots were reordered, the as cast would give
                // null here instead of throwing.
                return (CarouselBindingModel[2] as InventoryPackCarouselBindingModel);
            }
        }
        public InventoryPersonCarouselBindingModel PersonCarouseBindingModel
        {
            get
            {
                // Slot 0 is the person carousel.
                return (CarouselBindingModel[0] as InventoryPersonCarouselBindingModel);
            }
        }

        public InventoryBoosterCarouselBindingModel BoosterCarouseBindingModel
        {
            get
            {
                // Slot 1 is the booster carousel.
                return (CarouselBindingModel[1] as InventoryBoosterCarouselBindingModel);
            }
        }

        public int LeaderboardPoints
        {
            get
            {
                return _LeaderboardPoints;
            }
            set
            {
                SetProperty(ref _LeaderboardPoints, value);
            }
        }
        #endregion
        #region Constructor
        public InventoryBindingModel()
        {
            // Only the persons tab starts active, and CarouseViewPosition is left at 0, which is
            // the persons slot.
            TabPacksIsActive = false;
            TabPersonsIsActive = true;
            TabBoostersIsActive = false;
            CarouselBindingModel = new ObservableCollection<object>()
            {
                new InventoryPersonCarouselBindingModel(),
                new InventoryBoosterCarouselBindingModel(),
                new InventoryPackCarouselBindingModel()
            };
        }
        #endregion
        /// <summary>
        /// Public fields with no change notification; nothing in this class reads or writes them.
        /// </summary>
        public int Take;
        public bool IsLoad;
        public int PageIndex;
        /// <summary>
        /// Internal setters and no notification, like MissingCoins below.
        /// </summary>
        public int DiamondCost { get; internal set; }
        public int MissingCoins { get; internal set; }
    }
}
