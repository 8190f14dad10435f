/*
 * Constructs the PlayerInfo grid, whose layout comes from XAML compiled at build time.
 */
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerInfo : Grid
    {
        public PlayerInfo()
        {
            // Builds the XAML-declared children; without this call the grid stays empty.
            InitializeComponent();
        }
    }
}
