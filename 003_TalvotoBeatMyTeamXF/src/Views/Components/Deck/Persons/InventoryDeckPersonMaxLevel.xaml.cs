/*
 * Builds a grid card whose labels and cached images show a person's team, name, level, position
 * and rarity artwork, read by property name from the binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck.Persons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryDeckPersonMaxLevel : Grid
    {
        public InventoryDeckPersonMaxLevel()
        {
            // Must run first, because it creates the named child elements that the bindings below
            // are set on.
            InitializeComponent();

            // These paths resolve against whatever binding context the grid later gets or
            // inherits, so that object needs properties with these exact names.
            Team.SetBinding(Label.TextProperty, "Team");
            Name.SetBinding(Label.TextProperty, "Name");
            Level.SetBinding(Label.TextProperty, "Level");
            Position.SetBinding(Label.TextProperty, "Position");
            Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Image");
            RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityAvgImage");
            RarityShadowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityShadowImage");
            RarityLevelImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityLevelImage");
            PersonPositionImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PersonPositionImage");
        }
    }
}
