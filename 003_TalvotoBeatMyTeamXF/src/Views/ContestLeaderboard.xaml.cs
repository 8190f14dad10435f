/*
 * Grid-based view whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestLeaderboard : Grid
    {
        public ContestLeaderboard()
        {
            // Creates the XAML-declared children inside this grid.
            InitializeComponent();
        }
    }
}
