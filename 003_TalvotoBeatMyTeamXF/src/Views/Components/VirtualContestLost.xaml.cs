/*
 * Code-behind for a compiled XAML content view whose layout comes entirely from its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VirtualContestLost : ContentView
    {
        public VirtualContestLost()
        {
            // Builds the view from its XAML; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
