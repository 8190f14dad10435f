/*
 * Code-behind for a XAML-defined content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoosterCardPrice : ContentView
    {
        public BoosterCardPrice()
        {
            // Builds the view's contents from the compiled XAML markup.
            InitializeComponent();
        }
    }
}
