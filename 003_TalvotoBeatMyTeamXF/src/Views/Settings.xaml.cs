/*
 * Code-behind for a reusable content view whose layout comes from build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentView
    {
        public Settings()
        {
            // Builds the XAML-declared child controls.
            InitializeComponent();
        }
    }
}
