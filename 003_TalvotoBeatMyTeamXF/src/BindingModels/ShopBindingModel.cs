/*
 * Gathers the shop screen's bindable content: bundle groups and the weekly bundle, coin, person
 * and diamond packs, and the flags and text for special offers and animation. Every collection is
 * null until a caller assigns one, and each assignment goes through SetProperty, so the view
 * receives replacement collections rather than a prebuilt list. ShopLottieFile is the one computed
 * member and is evaluated on each read.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ShopBindingModel : BindingModelBase
    {
        #region Members

        private int _MyPosition;
        public int MyPosition
        {
            set => SetProperty(ref _MyPosition, value);
            get => _MyPosition;
        }
        private double _diamondPacksHeight;
        public double DiamondPacksHeight
        {
            set => SetProperty(ref _diamondPacksHeight, value);
            get => _diamondPacksHeight;
        }
        private bool _specialOffersVisible;
        private string _specialOffersHeader;
        /// <summary>
        /// Asks Translations.IsFileExists for a "shop" file each time it is read. It has no setter
        /// and makes no SetProperty call, so a change in its result only shows when the view reads
        /// it again.
        /// </summary>
        public string ShopLottieFile => Translations.IsFileExists("shop");

        /// <summary>
        /// BundleGroup comes from the Views namespace, while the single weekly bundle is a
        /// BundleGroupBindingModel; the two are different types.
        /// </summary>
        private ObservableCollection<BundleGroup> _bundleGroups;
        private BundleGroupBindingModel _weeklyBundles;
        private bool _bundleGroupsAreVisible;
        private ObservableCollection<ShopCoinPackBindingModel> _coinPacks;
        private ObservableCollection<InventoryPackBindingModel> _personpacks;
        private ObservableCollection<ShopDiamondPackBindingModel> _diamondPacks;
        private bool _startAnimation;

        /// <summary>
        /// No getter fallback, unlike a lazily created collection, so these return null if read
        /// before they are assigned.
        /// </summary>
        public ObservableCollection<BundleGroup> BundleGroups
        {
            set => SetProperty(ref _bundleGroups, value);
            get => _bundleGroups;
        }

        public BundleGroupBindingModel WeeklyBundles
        {
            set => SetProperty(ref _weeklyBundles, value);
            get => _weeklyBundles;
        }

        public bool BundleGroupsAreVisible
        {
            set => SetProperty(ref _bundleGroupsAreVisible, value);
            get => _bundleGroupsAreVisible;
        }

        public bool SpecialOffersVisible
        {
            set => SetProperty(ref _specialOffersVisible, value);
            get => _specialOffersVisible;
        }

        /// <summary>
        /// Nothing in this class resets the flag after it is set.
        /// </summary>
        public bool StartAnimation
        {
            set => SetProperty(ref _startAnimation, value);
            get => _startAnimation;
        }

        public string SpecialOffersHeader
        {
            set => SetProperty(ref _specialOffersHeader, value);
            get => _specialOffersHeader;
        }

        public ObservableCollection<ShopCoinPackBindingModel> CoinPacks
        {
            set => SetProperty(ref _coinPacks, value);
            get => _coinPacks;
        }

        public ObservableCollection<InventoryPackBindingModel> PersonPacks
        {
            set => SetProperty(ref _personpacks, value);
            get => _personpacks;
        }

        public ObservableCollection<ShopDiamondPackBindingModel> DiamondPacks
        {
            set => SetProperty(ref _diamondPacks, value);
            get => _diamondPacks;
        }

        #endregion
    }

}
