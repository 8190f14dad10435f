/*
 * Code-behind for a Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Talvoto.BeatMyTeam.XF.Views.Templates.Leaderboard
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopLeaderdboardTemplate : ContentView
    {
        public TopLeaderdboardTemplate()
        {
            // Builds the XAML-declared content; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
