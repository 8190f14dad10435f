// The three pack templates that Shop's code-built InitializeComponent (Shop.Layout.cs) adds to its
// resources: player packs (the card of Shop.xaml, which stays out of the build because its x:Class is
// this page), diamond packs (DiamondPackDataTemplate, Shop.DiamondPackTemplate.cs) and coin packs (CoinPackDataTemplate, Shop.CoinPackTemplate.cs).
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Shop : Grid
    {
        private object LoadDiamondPackTemplate()
        {
            return new DiamondPackDataTemplate().LoadDataTemplate();
        }

        private object LoadCoinPackTemplate()
        {
            return new CoinPackDataTemplate().LoadDataTemplate();
        }

        /// <summary>
        /// A player pack (InventoryPackBindingModel): the pack picture, and below it the price in
        /// diamonds; tapping runs the pack's TappedCommand.
        /// </summary>
        private object LoadPersonPackTemplate()
        {
            var card = new CustomMrGrid
            {
                IsTappedAnimation = true,
                RowSpacing = 0,
                HeightRequest = ScaledWidth("45")
            };
            card.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "TappedCommand");
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(87, GridUnitType.Star) });
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });

            var packImage = new CachedImage { Aspect = Aspect.Fill };
            packImage.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: (IValueConverter)FindResource("PackImageConverter")));
            card.Children.Add(packImage);

            var priceBackground = new CachedImage { Source = "shopitem_price_bg", Aspect = Aspect.Fill };
            Grid.SetRow(priceBackground, 1);
            card.Children.Add(priceBackground);

            var price = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 2, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(price, 1);
            var amount = new Label
            {
                FontFamily = (string)FindResource("SemiBoldFont"),
                FontSize = (double)((IMarkupExtension)new FontSizeExtension { Parameter = FontSizeType.Medium }).ProvideValue(null),
                TextColor = Color.FromHex("#C2EEFF"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            amount.SetBinding(Label.TextProperty, "UnlockPriceAmount");
            price.Children.Add(amount);
            price.Children.Add(new CachedImage { Source = "icon_diamond", WidthRequest = ScaledWidth("4"), Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center });
            card.Children.Add(price);

            return new StackLayout { Children = { card } };
        }
    }
}
