// The named element that CustomBundles' code-built InitializeComponent (CustomBundles.Layout.cs) assigns; a XAML
// build would have generated it.
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class CustomBundles : ContentView
    {
        private CollectionView collectionView;
    }
}
