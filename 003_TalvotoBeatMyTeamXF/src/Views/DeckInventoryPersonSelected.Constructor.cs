/*
 * Grid-based view whose constructor builds its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckInventoryPersonSelected : Grid
    {
        public DeckInventoryPersonSelected()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
