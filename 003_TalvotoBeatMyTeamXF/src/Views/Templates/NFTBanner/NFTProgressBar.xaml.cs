/*
 * A StackLayout whose content is built from its paired XAML.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Templates.NFTBanner {
    public partial class NFTProgressBar : Xamarin.Forms.StackLayout {
        public NFTProgressBar() {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
