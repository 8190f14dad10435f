/*
 * A Grid subclass whose layout comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContestLeaderboardItem : Grid
    {
        public ContestLeaderboardItem()
        {
            // Builds the children declared in XAML; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
