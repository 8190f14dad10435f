/*
 * Code-behind for a compiled XAML content view whose constructor only builds the markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneMemoryView : ContentView
    {
        public PhoneMemoryView()
        {
            InitializeComponent();
        }
    }
}
