/*
 * Code-behind for a StackLayout whose content is defined entirely in its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck.Booster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckBoosterLocked : StackLayout
    {
        public DeckBoosterLocked()
        {
            // Builds the child views declared in the XAML; the constructor does nothing else.
            InitializeComponent();
        }
    }
}
