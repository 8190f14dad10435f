using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class NotificationPreferences : ContentView
    {
        public NotificationPreferences()
        {
            // Builds the layout from the markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
