/*
 * A StackLayout whose child views come from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Person
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardAvarage : StackLayout
    {
        public CardAvarage()
        {
            // Builds the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
