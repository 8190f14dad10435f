/*
 * A Xamarin.Forms content view whose XAML markup is compiled ahead of time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation( XamlCompilationOptions.Compile )]
    public partial class VirtualContestWon : ContentView
    {
        public VirtualContestWon()
        {
            // Builds the children declared in XAML; without it the view stays empty.
            InitializeComponent();
        }
    }
}
