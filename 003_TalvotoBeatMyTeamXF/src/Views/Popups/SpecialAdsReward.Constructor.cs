/*
 * Constructs a popup view by loading its compiled XAML layout; it has no other logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpecialAdsReward : ContentView
    {
        public SpecialAdsReward()
        {
            InitializeComponent();
        }
    }
}
