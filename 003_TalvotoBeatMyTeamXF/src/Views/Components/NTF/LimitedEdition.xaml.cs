/*
 * Code-behind for a Xamarin.Forms content view whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.NTF
{
    public partial class LimitedEdition : ContentView
    {
        public LimitedEdition()
        {
            // Builds the XAML-declared controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
