/*
 * Code-behind for a Xamarin.Forms view whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedDailyMission : ContentView
    {
        public CompletedDailyMission()
        {
            // Builds the child elements declared in the XAML; without this call the view renders
            // empty.
            InitializeComponent();
        }
    }
}
