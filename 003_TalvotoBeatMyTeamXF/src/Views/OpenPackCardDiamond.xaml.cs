/*
 * Code-behind for a StackLayout whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OpenPackCardDiamond : StackLayout
    {
        public OpenPackCardDiamond()
        {
            // Builds the XAML-declared children; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
