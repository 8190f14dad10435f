/*
 * Shows boosters in a grid tab whose collection view is bound to Boosters on the inherited binding
 * context, with five rows sized from ToScreenWidth values and a last row filling the rest.
 */
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.Services;
using Talvoto.BeatMyTeam.XF.DataTemplates;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms; //Xamarin Forms Namespace
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryBoosterTab : Grid
    {
        public InventoryBoosterTab()
        {
            InitializeComponent();

            carousel.ItemTemplate = new InventoryBoosterSelector();
            // A string path binds against the BindingContext, so the item source follows whatever
            // object is set there.
            carousel.SetBinding(CollectionView.ItemsSourceProperty, "Boosters");

            // These rows are appended after any defined in XAML.
            RowDefinitions.Add(new RowDefinition { Height = 16.0.ToScreenWidth() });
            RowDefinitions.Add(new RowDefinition { Height = 19.0.ToScreenWidth() });
            RowDefinitions.Add(new RowDefinition { Height = 5.0.ToScreenWidth() });
            RowDefinitions.Add(new RowDefinition { Height = 2.0.ToScreenWidth() });
            // The star row takes whatever height the four sized rows leave.
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
        }
    }
}
