/*
 * A weekly bundle card whose constructor only runs InitializeComponent, which builds its layout.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class WeeklyBundle : ContentView
    {
        public WeeklyBundle()
        {
            InitializeComponent();
        }
    }
}
