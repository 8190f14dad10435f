/*
 * Code-behind for a Grid whose contents are declared in XAML.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class DeckBoosterOuter : Grid
    {
        public DeckBoosterOuter()
        {
            // Builds the child views declared in the paired XAML.
            InitializeComponent();
        }
    }
}
