/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class News : ContentView
    {
        public News()
        {
            // Loads the paired XAML's elements; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
