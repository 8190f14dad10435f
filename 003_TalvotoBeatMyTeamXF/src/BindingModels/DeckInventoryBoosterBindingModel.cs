/*
 * Extends the booster slot model for boosters listed in the inventory, adding a Locked flag, an
 * add command and an info command that does nothing while locked. An instance is filled either
 * from a BoosterDto, with no copies owned, or from an owned InventoryBoosterDto. In the second
 * case it keeps that entry, so that DeckBoosterBindingModel.Update can later place it into a deck
 * slot.
 */
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Commands;
using Prism.Ioc;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DeckInventoryBoosterBindingModel : DeckBoosterBindingModel
    {
        #region Fields

        private bool _locked;
        public DelegateCommand _addCommand;
        public DelegateCommand _infoTappedCommand;

        #endregion

        #region Properties

        public bool Locked
        {
            get => _locked;
            set => SetProperty(ref _locked, value);
        }


        #endregion

        #region Command

        public DelegateCommand AddCommand => _addCommand ?? (_addCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryBoosterAddTapped)));

        /// <summary>
        /// Hides the base InfoTappedCommand and runs this class's own DisplayBoosterInfoPopup, so a
        /// locked booster opens no popup.
        /// </summary>
        public DelegateCommand InfoTappedCommand => _infoTappedCommand ?? (_infoTappedCommand = new DelegateCommand(async () => await DisplayBoosterInfoPopup()));
        #endregion


        public DeckInventoryBoosterBindingModel()
        {

        }

        /// <summary>
        /// Copies starts at 0 and InventoryBooster is left unset. Locked comes from isLocked and is
        /// false unless given.
        /// </summary>
        public DeckInventoryBoosterBindingModel(BoosterDto booster, bool isLocked = false)
        {
            Id = booster.Id;
            Copies = 0;
            Type = booster.Type;
            PurchasePriceAmount = booster.PurchasePrice;
            PurchasePriceCurrency = booster.PurchaseCurrency;
            UnlockDivisionLevel = booster.UnlockDivisionLevel;
            Automatic = false;
            Locked = isLocked;
        }
        
        /// <summary>
        /// Reads the booster data from inventoryBooster.Booster, which must not be null, and keeps
        /// the whole entry in InventoryBooster. Locked stays false.
        /// </summary>
        public DeckInventoryBoosterBindingModel(InventoryBoosterDto inventoryBooster)
        {
            Id = inventoryBooster.Booster.Id;
            Copies = inventoryBooster.Copies;
            Type = inventoryBooster.Booster.Type;
            PurchasePriceAmount = inventoryBooster.Booster.PurchasePrice;
            PurchasePriceCurrency = inventoryBooster.Booster.PurchaseCurrency;
            UnlockDivisionLevel = inventoryBooster.Booster.UnlockDivisionLevel;
            Automatic = false;
            InventoryBooster = inventoryBooster;
        }

        /// <summary>
        /// Same steps as the base popup method, but it returns before resolving anything when
        /// Locked is true.
        /// </summary>
        private async Task DisplayBoosterInfoPopup()
        {
            if (Locked)
            {
                return;
            }

            var navigationService = App.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            var test = new BoosterInfo();
            await navigationService.Navigate(test, PageType.Popup);

            MessagingCenter.Send(this, MessagingEvents.SetBoosterInfoPopup);
        }
    }
}
