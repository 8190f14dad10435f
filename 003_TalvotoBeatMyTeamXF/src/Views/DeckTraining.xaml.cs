/*
 * Lays out a training deck screen as a grid around a carousel. The constructor hands the carousel
 * to the DeckViewModel in BindingContext and binds the carousel's position, items and item-changed
 * command. It then sets the grid's rows and columns, the carousel's item template and the
 * matchesPopup grid's rows. InitializeComponent must run first, because it creates the named
 * carousel and popup and must supply the BindingContext read next.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeckTraining : Grid
    {
        public DeckTraining()
        {
            InitializeComponent();
            // The view model scrolls the carousel itself when its position changes, as on Deck.
            (BindingContext as ViewModels.DeckViewModel).Model.CarouselView = carousel;
            carousel.SetBinding(CarouselView.PositionProperty, "Model.CarouseViewPosition");
            carousel.SetBinding(CarouselView.ItemsSourceProperty, "Model.CarouselBindingModel");
            carousel.SetBinding(CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");

            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(11) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(11) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(2) });
            // This star row takes whatever height is left after the five fixed rows.
            this.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            this.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });

            // The star weights 4, 46, 46 and 4 sum to 100, so a 400-wide grid gets columns of 16,
            // 184, 184 and 16.
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(46, GridUnitType.Star) });
            this.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

            carousel.ItemTemplate = new DataTemplate(() =>
            {
                // Each carousel item gets its own new DeckPersonTab.
                var tab = new DeckPersonTab();
                return tab;
            });

            // The popup gets a fixed top row, and the star row below it fills the rest.
            this.matchesPopup.RowDefinitions.Add(new RowDefinition { Height = Converter.ToScreenWidth(10) });
            this.matchesPopup.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        }
    }
}
