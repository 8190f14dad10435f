/*
 * Shows one person card from an opened pack by binding its named labels and cached images to the
 * person's fields on whatever binding context the card is given.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class OpenPackCardPerson : StackLayout
    {
        public OpenPackCardPerson()
        {
            // This must run before the bindings below, because it creates the named elements;
            // without it they would be null.
            InitializeComponent();

            // Each path starts with "Person", so the binding context must expose that property for
            // these values to show.
            Team.SetBinding(Label.TextProperty, "Person.Team");
            Name.SetBinding(Label.TextProperty, "Person.Name");
            Level.SetBinding(Label.TextProperty, "Person.Level");
            Position.SetBinding(Label.TextProperty, "Person.Position");
            Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Person.Image");
            RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Person.RarityAvgImage");
            RarityLevelImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Person.RarityLevelImage");
            RarityShadowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Person.RarityShadowImage");
            PersonPositionImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Person.PersonPositionImage");
        }
    }
}
