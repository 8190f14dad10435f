/*
 * Code-behind for a content view whose markup is compiled at build time; its constructor only
 * loads that markup.
 */
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimedDailyMission : ContentView
    {
        public ClaimedDailyMission()
        {
            // Builds the markup-defined children; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
