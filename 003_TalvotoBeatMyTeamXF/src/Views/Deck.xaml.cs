using System;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;

namespace Talvoto.BeatMyTeam.XF.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Deck : ContentView
    {
		public Deck()
		{
			this.InitializeComponent();

			content.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(11) });
			content.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(2) });
			content.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(11) });
			content.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(2) });
			content.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1,GridUnitType.Star) });
			content.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });

			content.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4,GridUnitType.Star) });
			content.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(46,GridUnitType.Star) });
			content.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(46,GridUnitType.Star) });
			content.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(4,GridUnitType.Star) });

			matchesPopup.RowDefinitions.Add(new RowDefinition() { Height = Converter.ToScreenWidth(10) });
			matchesPopup.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1,GridUnitType.Star) });

			var vm = this.BindingContext as DeckViewModel;
			
			vm.Model.CarouselView = carousel;
			carousel.ItemTemplate = new DeckBindingDataTemplateSelector();

			carousel.SetBinding(Xamarin.Forms.CarouselView.PositionProperty, "Model.CarouseViewPosition");
			carousel.SetBinding(Xamarin.Forms.CarouselView.ItemsSourceProperty, "Model.CarouselBindingModel");
			carousel.SetBinding(Xamarin.Forms.CarouselView.CurrentItemChangedCommandProperty, "CarouselPositionChangedCommand");

		}
    }
}
