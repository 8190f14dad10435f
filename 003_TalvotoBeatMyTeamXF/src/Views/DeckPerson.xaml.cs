/*
 * Grid-based view whose child layout is declared in its paired XAML markup.
 */
using Talvoto.BeatMyTeam.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckPerson : Grid
    {
        public DeckPerson()
        {
            // Loads the XAML-declared children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
