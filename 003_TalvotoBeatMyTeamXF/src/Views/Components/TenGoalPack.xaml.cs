/*
 * Code-behind for a XAML content view whose constructor loads its markup.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class TenGoalPack : ContentView
    {
        public TenGoalPack()
        {
            // Must run before any XAML-declared child elements are accessed.
            InitializeComponent();
        }
    }
}
