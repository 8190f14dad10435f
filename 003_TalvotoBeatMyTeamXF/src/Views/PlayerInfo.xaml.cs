/*
 * Code-behind for a Grid-based view whose layout comes entirely from compiled XAML markup.
 */
namespace Talvoto.BeatMyTeam.XF.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using ImageView = FFImageLoading.Forms.CachedImage;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerInfo : Grid
    {
        /// <summary>
        /// InitializeComponent builds the children declared in the XAML.
        /// </summary>
        public PlayerInfo() => this.InitializeComponent();
    }
}
