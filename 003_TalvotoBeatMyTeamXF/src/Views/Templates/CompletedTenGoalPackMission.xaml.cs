/*
 * Reusable content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedTenGoalPackMission : ContentView
    {
        public CompletedTenGoalPackMission()
        {
            // Builds the XAML-defined children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
