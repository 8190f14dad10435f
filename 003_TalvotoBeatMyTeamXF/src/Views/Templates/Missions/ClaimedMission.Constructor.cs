/*
 * Content view built from its paired XAML, which is compiled at build time.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Missions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimedMission : ContentView
    {
        public ClaimedMission()
        {
            // Named XAML elements stay null until this runs.
            InitializeComponent();
        }
    }
}
