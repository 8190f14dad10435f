/*
 * Data for a special offers popup: which kind it is, a weekly bundle group, and a list of bundle
 * groups.
 */
using System.Collections.ObjectModel;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class SpecialOffersPopupModel
    {
        public SpecialOffersPopupType Type { get; set; }

        public BundleGroupBindingModel WeeklyBundle { get; internal set; }

        public ObservableCollection<BundleGroupBindingModel> Items { get; set; }
    }
}
