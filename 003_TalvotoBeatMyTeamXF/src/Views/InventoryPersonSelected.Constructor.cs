/*
 * Grid-based view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPersonSelected : Grid
    {
        public InventoryPersonSelected()
        {
            // Creates the children declared in the XAML for this grid.
            InitializeComponent();
        }
    }
}
