/*
 * Code-behind for a content view whose layout comes entirely from its compiled XAML.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Templates.Booster
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckAutomaticBoosterOuter : ContentView
    {
        public DeckAutomaticBoosterOuter()
        {
            // Builds the XAML-defined children; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
