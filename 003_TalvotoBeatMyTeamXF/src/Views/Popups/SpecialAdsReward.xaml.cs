/*
 * Code-behind for a XAML content view that only loads its markup when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    public partial class SpecialAdsReward : ContentView
    {
        public SpecialAdsReward()
        {
            InitializeComponent();
        }
    }
}
