/*
 * Holds the text and booster list for one inventory carousel. Both are exposed as bindable
 * properties, and each is set through SetProperty.
 */
using System.Collections.ObjectModel;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryBoosterCarouselBindingModel : BindingModelBase
    {
        private string _detail;

        private ObservableCollection<InventoryBoosterBindingModel> _boosters;

        public string Detail
        {
            get => _detail;
            set => SetProperty(ref _detail, value);
        }

        public ObservableCollection<InventoryBoosterBindingModel> Boosters
        {
            get => _boosters;
            set => SetProperty(ref _boosters, value);
        }
    }
}
