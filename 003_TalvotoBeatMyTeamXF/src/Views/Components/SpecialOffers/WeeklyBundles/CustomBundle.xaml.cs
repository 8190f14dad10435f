/*
 * Code-behind for a Xamarin.Forms view whose layout is loaded from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class CustomBundle : ContentView
    {
        public CustomBundle()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
