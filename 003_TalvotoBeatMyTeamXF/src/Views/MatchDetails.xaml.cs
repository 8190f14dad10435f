/*
 * Xamarin.Forms view whose layout comes from compiled XAML; the constructor only loads that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MatchDetails : ContentView
    {
        /// <summary>
        /// set the constructor
        /// </summary>
        public MatchDetails()
        {
            // Builds the elements declared in XAML, so it must run before any of them is used.
            InitializeComponent();
        }
    }
}
