/*
 * Xamarin.Forms content view with no logic beyond building its XAML-defined layout in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Main
{
    public partial class ClaimWinningsBoard: ContentView
    {
        public ClaimWinningsBoard()
        {
            InitializeComponent();
        }
    }
}
