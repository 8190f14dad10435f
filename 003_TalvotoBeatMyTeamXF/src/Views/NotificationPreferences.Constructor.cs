/*
 * Constructs a Xamarin.Forms content view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPreferences : ContentView
    {
        public NotificationPreferences()
        {
            // Loads the XAML layout; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
