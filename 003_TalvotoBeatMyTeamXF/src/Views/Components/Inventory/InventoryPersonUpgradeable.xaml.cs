/*
 * Shows one upgradeable inventory person in a grid. After loading its XAML, it pads itself and
 * binds each named label and cached image to the property of the same name on whatever
 * BindingContext it receives.
 */
using Talvoto.BeatMyTeam.XF;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryPersonUpgradeable : Grid
    {
        public InventoryPersonUpgradeable()
        {
            // Must run first because it creates the named elements used below. Until then they are
            // null.
            InitializeComponent();
            this.Padding = Converter.Thickness(0.5);

            // Paths are plain strings, so a missing or renamed property on the context leaves that
            // element empty instead of throwing.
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
