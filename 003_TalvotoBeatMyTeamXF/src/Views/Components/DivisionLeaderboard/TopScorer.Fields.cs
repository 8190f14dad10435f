// The named elements and the template loader's fields that TopScorer's code-built InitializeComponent
// (TopScorer.Layout.cs) assigns; a XAML build would have generated them.
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    public partial class TopScorer : ContentView
    {
        private Label labelTheBest;
        private Grid topGrid;
        private CachedImage closeButton;

        private sealed partial class ItemTemplate
        {
            internal object[] parentValues;
            internal TopScorer root;
        }
    }
}
