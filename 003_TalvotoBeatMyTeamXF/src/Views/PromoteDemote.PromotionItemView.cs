/*
 * Builds one promotion item tile in code: a two-row grid whose top row stacks a background image,
 * a promotion icon and a quantity badge, and whose bottom row shows a fixed backdrop with the
 * promotion name. All changing parts bind to the item's Type or Quantity, through converters
 * looked up by key. Sizes, margins and font sizes come from the project's markup extensions called
 * directly, so they match the values those extensions supply in XAML.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private View CreatePromotionItemView()
        {
            var grid = new Grid
            {
                Margin = ThicknessOf(new Thickness(1)),
                WidthRequest = Width("17"),
                HeightRequest = Width("28"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            // Star heights split the grid 3:1, so the top row takes 75% of the requested height
            // and the name row 25%.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });

            var backImage = new CachedImage { Aspect = Aspect.AspectFill };
            backImage.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: Converter("PromotionBackImageConveter")));
            // Without Grid.SetRow this image sits in row 0. Children added later draw on top, so
            // the order here puts the background under the icon and the badge.
            grid.Children.Add(backImage);

            var promotionImage = new CachedImage
            {
                WidthRequest = Width("15"),
                HeightRequest = Width("15")
            };
            promotionImage.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: Converter("PromotionImageConveter")));
            grid.Children.Add(promotionImage);

            var lowerImage = new CachedImage
            {
                Source = ImageSource.FromFile("booster_lower_bg"),
                Aspect = Aspect.AspectFill
            };
            // The fixed backdrop and the name label share row 1, and the label is added after it
            // so the text draws above it.
            Grid.SetRow(lowerImage, 1);
            grid.Children.Add(lowerImage);

            var quantityBrush = new LinearGradientBrush
            {
                StartPoint = new Point(1, 0),
                EndPoint = new Point(0.75, 0.75)
            };
            quantityBrush.GradientStops.Add(new GradientStop { Color = Color.FromHex("#E94309"), Offset = 0.95f });
            quantityBrush.GradientStops.Add(new GradientStop { Color = Color.FromHex("#FDAA26"), Offset = 0.45f });

            var quantityLabel = new Label
            {
                FontSize = FontSizeOf(FontSizeType.Medium),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));

            // Start and End pin the badge to the top-right corner. The positive X and negative Y
            // translations then move it right and up so it overhangs the tile edge.
            var quantityFrame = new Frame
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = Width("5"),
                TranslationX = Width("2"),
                TranslationY = Width("-2"),
                HeightRequest = Width("5"),
                CornerRadius = 10f,
                Background = quantityBrush,
                Content = quantityLabel
            };
            quantityFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Quantity", converter: Converter("IsZeroBoolConverter")));
            grid.Children.Add(quantityFrame);

            var nameLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = FontSizeOf(FontSizeType.XXSmall),
                HorizontalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Type", converter: Converter("PromotionNameConveter")));
            grid.Children.Add(nameLabel);

            return grid;
        }

        /// <summary>
        /// View resources win over application resources. A value found under the key that is not a
        /// converter returns null without trying the application. A null converter leaves the
        /// binding showing the raw value.
        /// </summary>
        private IValueConverter Converter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }

        /// <summary>
        /// ProvideValue gets a null service provider. The cast throws InvalidCastException if the
        /// extension returns anything other than a boxed double.
        /// </summary>
        private static double Width(string parameter) =>
            (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);

        private static double FontSizeOf(FontSizeType parameter) =>
            (double)((IMarkupExtension)new FontSizeExtension { Parameter = parameter }).ProvideValue(null);

        private static Thickness ThicknessOf(Thickness parameter) =>
            (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
    }
}
