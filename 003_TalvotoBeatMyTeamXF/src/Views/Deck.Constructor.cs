/*
 * Builds the Deck view's content from its XAML, which is compiled at build time.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Deck : ContentView
    {
        public Deck()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
