/*
 * Code-behind for a Xamarin.Forms ContentView whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletedMission : ContentView
    {
        public CompletedMission()
        {
            // Builds the XAML-declared content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
