/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewRelease : ContentView
    {
        public NewRelease()
        {
            // Builds the XAML-declared elements; named elements are unset until this runs.
            InitializeComponent();
        }
    }
}
