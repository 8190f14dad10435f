/*
 * Grid-based view whose layout is defined in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckInventoryPersonOuter : Grid
    {
        public DeckInventoryPersonOuter()
        {
            // Builds the XAML-declared children; named elements stay null before this runs.
            InitializeComponent();
        }
    }
}
