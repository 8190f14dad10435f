/*
 * A grid-based view that loads its XAML layout, applies padding, and binds its three labels and
 * five cached images to properties of the same names on whatever BindingContext it is given.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPersonLegacy : Grid
    {
        public InventoryPersonLegacy()
        {
            // Must run before the bindings below, because the named child elements are created
            // from the XAML here and are null until then.
            InitializeComponent();
            Padding = Converter.Thickness(0.5);

            // Paths are resolved against the BindingContext only at runtime, so a misspelled or
            // missing property fails silently and leaves the element empty.
            Name.SetBinding(Label.TextProperty, "Name");
            Level.SetBinding(Label.TextProperty, "Level");
            Position.SetBinding(Label.TextProperty, "Position");
            Image.SetBinding(CachedImage.SourceProperty, "Image");
            RarityAvgImage.SetBinding(CachedImage.SourceProperty, "RarityAvgImage");
            RarityShadowImage.SetBinding(CachedImage.SourceProperty, "RarityShadowImage");
            RarityLevelImage.SetBinding(CachedImage.SourceProperty, "RarityLevelImage");
            PersonPositionImage.SetBinding(CachedImage.SourceProperty, "PersonPositionImage");
        }
    }
}
