/*
 * Code-behind for a Grid whose content comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckPersonOuter : Grid
    {
        public DeckPersonOuter()
        {
            // Loads the XAML-declared children; without this call the grid would stay empty.
            InitializeComponent();
        }
    }
}
