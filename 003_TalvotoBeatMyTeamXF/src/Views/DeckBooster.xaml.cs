/*
 * A StackLayout view whose children come from its paired, compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckBooster : StackLayout
    {
        public DeckBooster()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
