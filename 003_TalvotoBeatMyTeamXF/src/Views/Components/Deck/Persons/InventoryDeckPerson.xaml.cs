/*
 * Shows one inventory person card as a grid. The constructor builds the XAML children, then binds
 * each one to a binding-context property named after that child, so the context supplies the team,
 * name, level, position and image values.
 */
using FFImageLoading.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck.Persons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryDeckPerson : Grid
    {
        public InventoryDeckPerson()
        {
            // This must run first, because it creates the named children that are bound below.
            InitializeComponent();
            Padding = Helpers.Converter.Thickness(0.5);
            Team.SetBinding(Label.TextProperty, nameof(Team));
            Name.SetBinding(Label.TextProperty, nameof(Name));
            Level.SetBinding(Label.TextProperty, nameof(Level));
            Position.SetBinding(Label.TextProperty, nameof(Position));
            // The level background spans as many grid columns as the context's
            // ProgressBarColumnSpan value, which sets the width of the level bar.
            Levelbg.SetBinding(ColumnSpanProperty, "ProgressBarColumnSpan");
            Image.SetBinding(CachedImage.SourceProperty, nameof(Image));
            RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, nameof(RarityAvgImage));
            RarityShadowImage.SetBinding(CachedImage.SourceProperty, nameof(RarityShadowImage));
            RarityLevelImage.SetBinding(CachedImage.SourceProperty, nameof(RarityLevelImage));
            PersonPositionImage.SetBinding(CachedImage.SourceProperty, nameof(PersonPositionImage));
        }
    }
}
