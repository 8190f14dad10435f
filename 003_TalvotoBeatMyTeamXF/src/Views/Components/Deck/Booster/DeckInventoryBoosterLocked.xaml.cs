/*
 * Code-behind for a StackLayout whose content is declared in its paired XAML.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck.Booster
{
    public partial class DeckInventoryBoosterLocked : StackLayout
    {
        public DeckInventoryBoosterLocked()
        {
            // Builds the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
