/*
 * Code-behind for a Xamarin.Forms view whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.JoinContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FTUECloseModal : ContentView
    {
        public FTUECloseModal()
        {
            // Builds the controls declared in XAML; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
