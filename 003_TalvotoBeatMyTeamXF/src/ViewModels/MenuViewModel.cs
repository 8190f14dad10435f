/*
 * Drives the bottom menu. A tap does not change the menu directly: the command broadcasts
 * ChangeMenuSelectedItem, and the subscription set up in Subscribe routes it, and the same message
 * from any other sender, to ChangeMenuSelectedItem. That method restyles the items, notifies the
 * other views and records the section. Counters for contests and upgradeable persons are pushed
 * into Model from messages and from the inventory cache.
 */
using System;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class MenuViewModel : ViewModelBase
    {
        private IInventoryPersonsCachingService _inventoryPersonsCachingService;
        private readonly IPageTrackingService _pageTrackingService;
       
        public MenuBindingModel Model { get; }

        public DelegateCommand UpgradeAllCommand { get; }
        public DelegateCommand<object> ChangeMenuSelectedItemTappedCommand { get; }
        /// <summary>
        /// Counts cached inventory persons that are upgradable, not legacy and not at the Xp level,
        /// and shows that number as the upgrade badge.
        /// </summary>
        public void UpdateIndicators()
        {
            var count = _inventoryPersonsCachingService.Get().Where(s => s.IsUpgradable && !s.IsLegacy && s.Level != InventoryPersonLevel.Xp).Count();
            Model.UpgradeableCount = count;
        }

        /// <summary>
        /// Switches the highlighted menu section. CanExecute is cleared during the update and set
        /// again at the end, so the observing tap command is disabled meanwhile.
        /// </summary>
        public void ChangeMenuSelectedItem(object obj)
        {
            CanExecute = false;
            var viewInventory = (ViewEnumeration)obj;
            // LastSection still holds the previous section here, so leaving or re-selecting the
            // inventory scrolls it back to the top.
            if (Model.LastSection == ViewEnumeration.Inventory)
            {
                MessagingCenter.Send<object>(this, MessagingEvents.ScrollTopInventory);
            }
            // Each case gives one item its active icon and the highlight color and resets the
            // other four. An id outside 5 to 9 changes no styling but still runs the tracking and
            // messages below.
            switch (viewInventory.Id)
            {
                case 5:
                    Model.MenuItemContestsImage = "icon_contest.svg";
                    Model.MenuItemNewContestsImage = "icon_join.svg";
                    Model.MenuItemMainImage = "icon_main_active.svg";
                    Model.MenuItemInventoryImage = "icon_inventory.svg";
                    Model.MenuItemShopImage = "icon_shop.svg";
                    Model.MenuItemContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemNewContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemMainTextColor = Color.FromHex("2ed1ff");
                    Model.MenuItemInventoryTextColor = Color.FromHex("676b9a");
                    Model.MenuItemShopTextColor = Color.FromHex("676b9a");

                    break;
                // Selecting contests also sends ContestTabsAction to the contest tabs.
                case 6:
                    MessagingCenter.Send<object>(this, MessagingEvents.ContestTabsAction);
                    Model.MenuItemContestsImage = "icon_contest_active.svg";
                    Model.MenuItemNewContestsImage = "icon_join.svg";
                    Model.MenuItemMainImage = "icon_main.svg";
                    Model.MenuItemInventoryImage = "icon_inventory.svg";
                    Model.MenuItemShopImage = "icon_shop.svg";
                    Model.MenuItemContestsTextColor = Color.FromHex("2ed1ff");
                    Model.MenuItemNewContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemMainTextColor = Color.FromHex("676b9a");
                    Model.MenuItemInventoryTextColor = Color.FromHex("676b9a");
                    Model.MenuItemShopTextColor = Color.FromHex("676b9a");

                    break;
                case 7:
                    Model.MenuItemContestsImage = "icon_contest.svg";
                    Model.MenuItemNewContestsImage = "icon_join_active.svg";
                    Model.MenuItemMainImage = "icon_main.svg";
                    Model.MenuItemInventoryImage = "icon_inventory.svg";
                    Model.MenuItemShopImage = "icon_shop.svg";
                    Model.MenuItemContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemNewContestsTextColor = Color.FromHex("2ed1ff");
                    Model.MenuItemMainTextColor = Color.FromHex("676b9a");
                    Model.MenuItemInventoryTextColor = Color.FromHex("676b9a");
                    Model.MenuItemShopTextColor = Color.FromHex("676b9a");
                    break;
                case 8:
                    Model.MenuItemContestsImage = "icon_contest.svg";
                    Model.MenuItemNewContestsImage = "icon_join.svg";
                    Model.MenuItemMainImage = "icon_main.svg";
                    Model.MenuItemInventoryImage = "icon_inventory_active.svg";
                    Model.MenuItemShopImage = "icon_shop.svg";
                    Model.MenuItemContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemNewContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemMainTextColor = Color.FromHex("676b9a");
                    Model.MenuItemInventoryTextColor = Color.FromHex("2ed1ff");
                    Model.MenuItemShopTextColor = Color.FromHex("676b9a");
                    break;
                case 9:
                    Model.MenuItemContestsImage = "icon_contest.svg";
                    Model.MenuItemNewContestsImage = "icon_join.svg";
                    Model.MenuItemMainImage = "icon_main.svg";
                    Model.MenuItemInventoryImage = "icon_inventory.svg";
                    Model.MenuItemShopImage = "icon_shop_active.svg";
                    Model.MenuItemContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemNewContestsTextColor = Color.FromHex("676b9a");
                    Model.MenuItemMainTextColor = Color.FromHex("676b9a");
                    Model.MenuItemInventoryTextColor = Color.FromHex("676b9a");
                    Model.MenuItemShopTextColor = Color.FromHex("2ed1ff");
                    // Selecting the shop additionally triggers the shop animation.
                    MessagingCenter.Send<object>(this, MessagingEvents.SetAnimateShop);


                    break;
                default:
                    break;
            }
            _pageTrackingService.OnNavigate(viewInventory.Name, true);

            // Recorded after the inventory check above, so that check always sees the previous
            // section.
            Model.LastSection = viewInventory;
            // Tells listeners whether the shop is now showing, true only for id 9.
            MessagingCenter.Send(this, MessagingEvents.SetIsShop, viewInventory.Id == 9);


            // The carousel is switched last, after the menu styling and state are updated.
            MessagingCenter.Send<object, ViewEnumeration>(this,MessagingEvents.ChangeCarouselView, viewInventory);
            CanExecute = true;

        }

        public override void Subscribe()
        {
            // The contest and joinable-contest counters come from other parts of the app through
            // these messages.
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.SetMenuContestCount, (s, o) =>
            {
                Model.StartedConstestCount = o;
            });
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.SetAvailableJoinContestCount, (s, o) =>
            {
                Model.AvailableJoinContest = o;
            });
            MessagingCenter.Subscribe<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, (s, o) =>
            {
                ChangeMenuSelectedItem(o);
            });
        }

        /// <summary>
        /// Empty, so the handlers registered in Subscribe stay attached.
        /// </summary>
        public override void Unsubscribe()
        {
        }

        public MenuViewModel(IInventoryPersonsCachingService inventoryPersonsCachingService, IPageTrackingService pageTrackingService)
        {
            Model = new MenuBindingModel();
            _inventoryPersonsCachingService = inventoryPersonsCachingService;
            _pageTrackingService = pageTrackingService;

            // Asks another part of the app, through a message, to open the upgrade-all flow.
            UpgradeAllCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send<object>(this, MessagingEvents.NavigateUpgradeAll);
            });

            // Casts the tapped parameter to ViewEnumeration and rebroadcasts it; the selection
            // takes effect only once Subscribe has registered the handler.
            ChangeMenuSelectedItemTappedCommand = new DelegateCommand<object>((o) =>
            {
                MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, (ViewEnumeration)o);
            }).ObservesCanExecute(() => CanExecute);


        }
    }
}
