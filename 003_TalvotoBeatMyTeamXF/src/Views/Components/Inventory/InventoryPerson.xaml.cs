/*
 * Shows one inventory person as a grid, binding its labels and cached images by property name to
 * whatever binding context the parent assigns, so values appear only once that context is set.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPerson : Grid
    {
        public InventoryPerson()
        {
            // Must run before the bindings below, because it creates the named child elements they
            // use.
            InitializeComponent();

            Padding = Converter.Thickness(.5);

            Team.SetBinding(Label.TextProperty, "Team");
            Name.SetBinding(Label.TextProperty, "Name");
            Level.SetBinding(Label.TextProperty, "Level");
            Position.SetBinding(Label.TextProperty, "Position");

            // Sets how many columns of its containing grid the level background covers from the
            // data, so its width follows the level progress.
            Levelbg.SetBinding(ColumnSpanProperty, "ProgressBarColumnSpan");

            Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Image");
            RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityAvgImage");
            RarityShadowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityShadowImage");
            RarityLevelImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityLevelImage");

            PersonPositionImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PersonPositionImage");
        }
    }
}
