/*
 * StackLayout template whose children come from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Person
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckCardAvarage : StackLayout
    {
        public DeckCardAvarage()
        {
            // Without this call the XAML-declared children are never created.
            InitializeComponent();
        }
    }
}
