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

            // One row per notification type, built by PreferenceRowDataTemplate (NotificationPreferences.RowTemplate.cs); the
            // NoficationTemplate resource holds no row.
            preferencesList.ItemTemplate = new DataTemplate(new PreferenceRowDataTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
        }

        private sealed partial class PreferenceRowDataTemplate
        {
            // The ancestors whose resources the row's markup extensions search.
            internal object[] parentValues;
        }
    }
}
