/*
 * Code-behind for a XAML content view compiled at build time, adding no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckBoosterPoints : ContentView
    {
        /// <summary>
        /// InitializeComponent builds the view from its XAML markup.
        /// </summary>
        public DeckBoosterPoints() { InitializeComponent(); }
    }
}
