/*
 * Xamarin.Forms view whose content is loaded from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Notifications : ContentView
    {
        public Notifications()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
