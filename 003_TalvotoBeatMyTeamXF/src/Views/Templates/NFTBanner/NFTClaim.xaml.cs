/*
 * Code-behind for a XAML view compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTClaim
    {
        public NFTClaim()
        {
            // Builds the view from its XAML markup.
            InitializeComponent();
        }
    }
}
