/*
 * Shows a person card as a grid, binding its labels and cached images to same-named properties of
 * the object set as its binding context.
 */
namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck.Persons
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class InventoryDeckPersonUpgradeable : Xamarin.Forms.Grid
    {
        
        public InventoryDeckPersonUpgradeable()
        {
            // InitializeComponent loads the XAML and assigns the named child elements, so it must
            // run before the bindings below touch them.
            this.InitializeComponent();
            this.Padding = Helpers.Converter.Thickness(0.5);
            // These bindings name no source, so each path is read from the BindingContext the
            // children inherit from this grid.
            this.Team.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("Team"));
            this.Name.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("Name"));
            this.Level.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("Level"));
            this.Position.SetBinding(Label.TextProperty, new Xamarin.Forms.Binding("Position"));
            // Image bindings work the same way, setting each CachedImage's Source.
            this.Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("Image"));
            this.RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("RarityAvgImage"));
            this.RarityShadowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("RarityShadowImage"));
            this.RarityLevelImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("RarityLevelImage"));
            this.PersonPositionImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Xamarin.Forms.Binding("PersonPositionImage"));
        }
    }
}
