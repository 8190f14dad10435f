/*
 * Code-behind for a content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPopup : ContentView
    {
        public ShopPopup()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
