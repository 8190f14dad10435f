/*
 * Code-behind for a content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TermsOfService : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// InitializeComponent builds the view's elements from its XAML markup.
        /// </summary>
        public TermsOfService() => InitializeComponent();
    }
}
