/*
 * Grid whose content is declared in XAML and compiled at build time, not parsed at runtime.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTInProgress : Grid
    {
        public NFTInProgress()
        {
            // Creates the children declared in XAML; none exist before this call.
            InitializeComponent();
        }
    }
}
