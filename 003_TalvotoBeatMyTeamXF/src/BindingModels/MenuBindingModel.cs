/*
 * Holds the bindable state of a five-item menu (shop, main, contests, new contests and inventory):
 * an icon file name and a text color for each item, plus three integer counters. Each of those
 * properties is written through the base class's SetProperty, so bound views can be told when a
 * value is replaced. The constructor sets the starting look. The main item alone uses its active
 * icon and its own text color, while the other four share one color. Nothing here moves the
 * highlight; other code has to replace the image and color pairs to do that.
 */
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Views;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class MenuBindingModel : BindingModelBase
    {
        /// <summary>
        /// This is a public field, not a property, so assigning it sends no change notification.
        /// Nothing in this class sets or reads it.
        /// </summary>
        public Views.Menu Menu;
        #region Fields

        private String _menuItemShopImage;
        private String _menuItemMainImage;
        private String _menuItemContestsImage;
        private String _menuItemNewContestsImage;
        private String _menuItemInventoryImage;
        private Color _menuItemContestsTextColor;
        private Color _menuItemNewContestsTextColor;
        private Color _menuItemShopTextColor;
        private Color _menuItemInventoryTextColor;
        private Color _menuItemMainTextColor;
        /// <summary>
        /// The three counters start at zero because the constructor never sets them.
        /// </summary>
        private int _startedConstestCount;
        private int _upgradeableCount;
        private int _AvailableJoinContest;

        #endregion
        #region Properties

        public int AvailableJoinContest{
            get => _AvailableJoinContest;
            set => SetProperty(ref _AvailableJoinContest, value);
        }
        public int UpgradeableCount
        {
            get => _upgradeableCount;
            set => SetProperty(ref _upgradeableCount, value);
        }

        public int StartedConstestCount
        {
            get => _startedConstestCount;
            set => SetProperty(ref _startedConstestCount, value);
        }

        public String MenuItemContestsImage
        {
            get => _menuItemContestsImage;
            set => SetProperty(ref _menuItemContestsImage, value);
        }

        public String MenuItemNewContestsImage
        {
            get => _menuItemNewContestsImage;
            set => SetProperty(ref _menuItemNewContestsImage, value);
        }

        public String MenuItemMainImage
        {
            get => _menuItemMainImage;
            set => SetProperty(ref _menuItemMainImage, value);
        }

        public String MenuItemInventoryImage
        {
            get => _menuItemInventoryImage;
            set => SetProperty(ref _menuItemInventoryImage, value);
        }

        public String MenuItemShopImage
        {
            get => _menuItemShopImage;
            set => SetProperty(ref _menuItemShopImage, value);
        }
        public Color MenuItemContestsTextColor
        {
            get => _menuItemContestsTextColor;
            set => SetProperty(ref _menuItemContestsTextColor, value);
        }

        public Color MenuItemNewContestsTextColor
        {
            get => _menuItemNewContestsTextColor;
            set => SetProperty(ref _menuItemNewContestsTextColor, value);
        }

        public Color MenuItemMainTextColor
        {
            get => _menuItemMainTextColor;
            set => SetProperty(ref _menuItemMainTextColor, value);
        }

        public Color MenuItemInventoryTextColor
        {
            get => _menuItemInventoryTextColor;
            set => SetProperty(ref _menuItemInventoryTextColor, value);
        }

        public Color MenuItemShopTextColor
        {
            get => _menuItemShopTextColor;
            set => SetProperty(ref _menuItemShopTextColor, value);
        }
        /// <summary>
        /// Auto-property with an internal setter: only code in this assembly can change it, and a
        /// change does not notify bound views.
        /// </summary>
        public ViewEnumeration LastSection { get; internal set; }
        #endregion
        public MenuBindingModel()
        {
            MenuItemShopImage = "icon_shop.svg";
            // Only the main item starts with an active icon file. Moving the highlight means
            // swapping the matching image name and text color together.
            MenuItemMainImage = "icon_main_active.svg";
            MenuItemContestsImage = "icon_contest.svg";
            MenuItemNewContestsImage = "icon_join.svg";
            MenuItemInventoryImage = "icon_inventory.svg";
            MenuItemMainTextColor = Color.FromHex("2ed1ff");
            // The four other items share this hex color, so only the main item's text color
            // differs at start.
            MenuItemShopTextColor = Color.FromHex("676b9a");
            MenuItemContestsTextColor = Color.FromHex("676b9a");
            MenuItemInventoryTextColor = Color.FromHex("676b9a");
            MenuItemNewContestsTextColor = Color.FromHex("676b9a");

        }
    }
}
