/*
 * Code-behind for a Xamarin.Forms view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.NTF
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTAddressClaim : ContentView
    {
        public NFTAddressClaim()
        {
            // Builds the XAML-declared elements, which stay null until this call.
            InitializeComponent();
        }
    }
}
