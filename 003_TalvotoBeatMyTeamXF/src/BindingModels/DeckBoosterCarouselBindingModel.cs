/*
 * Holds the bindable state of a booster carousel: a detail text, the deck's boosters, the
 * inventory boosters and paging data, with a command that closes whichever booster selection view
 * is open. Text and collection properties notify bindings through SetProperty when reassigned.
 * PageSize, LoadedBoosterIds and the two selection views are plain properties. DeckBoosterSelected
 * and DeckInventoryBoosterSelected must be assigned before ClearSelectedCommand runs, since
 * HideAll reads both.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    using Talvoto.BeatMyTeam.XF.Views;
    using Prism.Commands;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class DeckBoosterCarouselBindingModel : BindingModelBase
    {
        private string _detail;

        private ObservableCollection<DeckBoosterBindingModel> _deckBoosters;

        private ObservableCollection<DeckInventoryBoosterBindingModel> _inventoryBoosters;

        public string Detail
        {
            get { return _detail; }
            set { SetProperty(ref _detail, value); }
        }

        public ObservableCollection<DeckBoosterBindingModel> DeckBoosters
        {
            get { return _deckBoosters; }
            set { SetProperty(ref _deckBoosters, value); }
        }

        public ObservableCollection<DeckInventoryBoosterBindingModel> InventoryBoosters
        {
            get { return _inventoryBoosters; }
            set { SetProperty(ref _inventoryBoosters, value); }
        }

        public int PageSize { get; set; }
        /// <summary>
        /// Starts as an empty list, so ids can be added before any assignment.
        /// </summary>
        public List<long> LoadedBoosterIds { get; set; } = new List<long>();

        public DeckBoosterSelected DeckBoosterSelected { get; set; }

        public DeckInventoryBoosterSelected DeckInventoryBoosterSelected { get; set; }

        public DelegateCommand ClearSelectedCommand { get; }

        public DeckBoosterCarouselBindingModel()
        {
            ClearSelectedCommand = new DelegateCommand(() =>
            {
                HideAll();
            });

            // Only InventoryBoosters starts empty; DeckBoosters stays null until assigned.
            InventoryBoosters = new ObservableCollection<DeckInventoryBoosterBindingModel>();
        }

        private void HideAll()
        {
            if (DeckBoosterSelected.IsVisible)
            {
                DeckBoosterSelected.Hide();
            }
            if (DeckInventoryBoosterSelected.IsVisible)
            {
                DeckInventoryBoosterSelected.Hide();
            }
        }
    }
}
