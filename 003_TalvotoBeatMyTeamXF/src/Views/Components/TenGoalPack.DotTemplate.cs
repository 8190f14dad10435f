// The "DotTemplate" that TenGoalPack's code-built InitializeComponent (TenGoalPack.Layout.cs) registers for its
// row of goal dots.
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class TenGoalPack : ContentView
    {
        private object LoadDotTemplate()
        {
            // One slot per dot; what it shows follows the dot's IsFull through TenGoalMissionContentConverter.
            var dot = new ContentView();
            dot.SetBinding(ContentView.ContentProperty, new Binding("IsFull", converter: (IValueConverter)FindResource("TenGoalMissionContentConverter")));
            return dot;
        }
    }
}
