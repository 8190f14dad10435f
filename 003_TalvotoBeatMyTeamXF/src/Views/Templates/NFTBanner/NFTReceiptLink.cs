/*
 * Grid-based view whose content comes from its paired XAML, compiled at build time.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NFTReceiptLink : global::Xamarin.Forms.Grid {
        public NFTReceiptLink() {
            // Creates the XAML-defined children; without this call the grid stays empty.
            this.InitializeComponent();
        }
    }
}
