/*
 * Code-behind for a reusable Xamarin.Forms content view whose layout comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class ChangeFavoriteCompetition : ContentView
    {
        public ChangeFavoriteCompetition()
        {
            // Builds the XAML-declared children; without it the view stays empty.
            InitializeComponent();
        }
    }
}
