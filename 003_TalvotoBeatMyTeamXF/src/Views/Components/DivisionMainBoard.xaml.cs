/*
 * Xamarin.Forms content view whose constructor builds its layout from the paired XAML.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class DivisionMainBoard : ContentView
    {
        public DivisionMainBoard()
        {
            InitializeComponent();
        }
    }
}
