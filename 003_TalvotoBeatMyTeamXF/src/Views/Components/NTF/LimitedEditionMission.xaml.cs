/*
 * Xamarin.Forms view whose entire layout comes from its XAML markup.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.NTF
{
    public partial class LimitedEditionMission : ContentView
    {
        public LimitedEditionMission()
        {
            // Loads that markup; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
