/*
 * A grid component that shows one person's team, name, level, position and several images by
 * binding its named labels and cached images to same-named properties of whatever BindingContext
 * it is later given.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPersonMaxLevel : Grid
    {
        public InventoryPersonMaxLevel()
        {
            // This must run first because it creates the named child views that the bindings below
            // use.
            InitializeComponent();

            Padding = Converter.Thickness(0.5);

            // The paths are plain strings resolved against the BindingContext at runtime, so
            // renaming a bound property makes its view stay empty without any error.
            Team.SetBinding(Label.TextProperty, "Team");
            Name.SetBinding(Label.TextProperty, "Name");
            Level.SetBinding(Label.TextProperty, "Level");
            Position.SetBinding(Label.TextProperty, "Position");

            // The image sources follow the same path rule.
            Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Image");
            RarityAvgImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityAvgImage");
            RarityShadowImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityShadowImage");
            RarityLevelImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "RarityLevelImage");
            PersonPositionImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "PersonPositionImage");
        }
    }
}
