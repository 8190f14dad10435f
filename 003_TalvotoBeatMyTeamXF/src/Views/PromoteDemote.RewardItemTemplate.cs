/*
 * Builds in code the data template for one reward item: a centred, fixed-size grid with an image
 * chosen from the item's Type, and a small gradient badge in the top-right corner that shows
 * Quantity. Margins, sizes and font size come from calling markup extensions directly with a null
 * service provider. Converters are looked up in the view's own resources first, then in the
 * application's.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private DataTemplate CreateRewardItemTemplate()
        {
            // Each call of this factory creates new elements, so no two items share a grid, brush
            // or badge.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = new Thickness(1d) }).ProvideValue(null),
                    WidthRequest = ScaledWidth("17"),
                    HeightRequest = ScaledWidth("28"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                var image = new CachedImage
                {
                    Aspect = Aspect.Fill
                };
                // The converter key must match the resource name exactly as written here.
                image.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: FindConverter("PromotionImageConveter")));
                grid.Children.Add(image);

                var badgeBackground = new LinearGradientBrush
                {
                    StartPoint = new Point(1, 0),
                    EndPoint = new Point(0.75, 0.75)
                };
                // The gradient runs from the top-right toward the lower middle, with the lighter
                // colour at 0.45 and the darker one at 0.95.
                badgeBackground.GradientStops.Add(new GradientStop { Color = Color.FromRgb(233, 67, 9), Offset = 0.95f });
                badgeBackground.GradientStops.Add(new GradientStop { Color = Color.FromRgb(253, 170, 38), Offset = 0.45f });

                var badge = new Frame
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End,
                    WidthRequest = ScaledWidth("5"),
                    TranslationX = ScaledWidth("2"),
                    TranslationY = ScaledWidth("-2"),
                    HeightRequest = ScaledWidth("5"),
                    CornerRadius = 10f,
                    Background = badgeBackground
                };
                badge.SetBinding(VisualElement.IsVisibleProperty, new Binding("Quantity", converter: FindConverter("IsZeroBoolConverter")));

                var quantityLabel = new Label
                {
                    FontSize = (double)((IMarkupExtension)new FontSizeExtension { Parameter = FontSizeType.Medium }).ProvideValue(null),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity"));

                badge.Content = quantityLabel;
                grid.Children.Add(badge);

                return grid;
            });
        }

        private static double ScaledWidth(string value)
        {
            // With a null provider, the extension must not need services, and its result must
            // unbox to double.
            return (double)((IMarkupExtension)new WidthExtension { Parameter = value }).ProvideValue(null);
        }

        private IValueConverter FindConverter(string key)
        {
            // Resources may be null, so it is checked before lookup; a key missing from both
            // dictionaries, or a value that is not a converter, throws.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
