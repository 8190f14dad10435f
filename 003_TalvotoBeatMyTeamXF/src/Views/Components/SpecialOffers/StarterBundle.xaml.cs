/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers
{
    public partial class StarterBundle : ContentView
    {
        public StarterBundle()
        {
            // Builds the XAML-declared child elements.
            InitializeComponent();
        }
    }
}
