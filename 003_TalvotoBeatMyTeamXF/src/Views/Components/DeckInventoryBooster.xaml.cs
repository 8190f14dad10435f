/*
 * Code-behind for a StackLayout whose layout comes from its build-time-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckInventoryBooster : StackLayout
    {
        public DeckInventoryBooster()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            this.InitializeComponent();
        }
    }
}
