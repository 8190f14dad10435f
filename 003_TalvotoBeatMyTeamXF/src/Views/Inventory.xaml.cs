/*
 * Builds an inventory screen as a grid: it subscribes its view model, binds a carousel to that
 * view model, and sizes its rows from the screen width.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Inventory : Grid
    {
        public Inventory()
        {
            InitializeComponent();

            (BindingContext as InventoryViewModel).Subscribe();

            carousel.ItemTemplate = new InventoryDataSelector();
            // Paths resolve against the BindingContext, so the view model's Model property
            // supplies the carousel's position and items.
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouseViewPosition");
            carousel.SetBinding(CarouselView.ItemsSourceProperty, "Model.CarouselBindingModel");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");


            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(3d) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(11d) });
            RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2d) });
            // The three rows above get fixed heights from Converter.ToScreenWidth, and this star
            // row takes whatever height is left.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        }
    }
}
