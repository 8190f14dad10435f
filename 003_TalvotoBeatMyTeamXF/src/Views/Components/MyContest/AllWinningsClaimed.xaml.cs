/*
 * Reusable Xamarin.Forms view whose content is defined entirely in its paired XAML, compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.MyContest
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllWinningsClaimed : ContentView
    {
        public AllWinningsClaimed()
        {
            // Loads the XAML-declared children; skipping this leaves the view empty.
            InitializeComponent();
        }
    }
}
