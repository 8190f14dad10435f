/*
 * Code-behind for a Grid view whose content is defined in its paired XAML, compiled at build time.
 */
using Talvoto.BeatMyTeam.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Loading : Grid
    {
        public Loading()
        {
            // Loads the XAML-declared children; without this call the grid shows none of them.
            InitializeComponent();
        }
    }
}
