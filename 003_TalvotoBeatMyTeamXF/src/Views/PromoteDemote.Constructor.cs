/*
 * Builds a Xamarin.Forms content view whose XAML layout is compiled at build time.
 */
using Prism.Mvvm;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoteDemote : ContentView
    {
        public PromoteDemote()
        {
            // Loads the XAML-defined content; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
