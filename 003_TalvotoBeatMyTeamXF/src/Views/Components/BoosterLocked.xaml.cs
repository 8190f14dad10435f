/*
 * Code-behind for a Grid view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BoosterLocked : Grid
    {
        public BoosterLocked()
        {
            // Builds the child elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
