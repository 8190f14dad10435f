/*
 * Stores the pack tab's detail text and its list of packs. Replacing Packs goes through
 * SetProperty, while adding to or removing from the existing collection is reported by the
 * ObservableCollection itself.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Services;
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryPackCarouselBindingModel : BindingModelBase
    {
        #region Fields
        private string _detail;
        private ObservableCollection<InventoryPackBindingModel> _packs;
        #endregion
        #region Properties
        public string Detail
        {
            get
            {
                return _detail;
            }
            set
            {
                SetProperty(ref _detail, value);
            }
        }
        /// <summary>
        /// Starts null until assigned, so a binding sees no items before the first set.
        /// </summary>
        public ObservableCollection<InventoryPackBindingModel> Packs
        {
            get
            {
                return _packs;
            }
            set
            {
                SetProperty(ref _packs, value);
            }
        }
        #endregion
    }
}
