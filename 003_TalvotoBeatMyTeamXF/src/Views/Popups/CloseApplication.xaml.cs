/*
 * Code-behind for a content view whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#nullable disable

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplication : ContentView
    {
        public CloseApplication()
        {
            // Builds the child elements from the XAML, so named elements exist only after this
            // call.
            InitializeComponent();
        }
    }
}
