/*
 * Grid-based popup whose content comes only from its XAML initialisation.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class CustomPopup : Grid
    {
        public CustomPopup()
        {
            InitializeComponent();
        }
    }
}
