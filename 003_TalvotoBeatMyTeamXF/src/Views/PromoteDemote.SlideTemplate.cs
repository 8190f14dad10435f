/*
 * Builds, in code rather than XAML, the visual tree for one promote/demote item: a FlexLayout
 * wrapping a seven-row Grid with layered background images, a medal, bound title and message
 * labels and a tappable "GOT IT" button. Sizes, margins, fonts and the button text come from the
 * app's markup extensions, which are invoked directly rather than through the XAML parser. Several
 * row heights are bound to the item itself through the application's WidthConverter. The bindings
 * expect a context exposing MedalImage, Prizes, Title, Message and GotItCommand.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CachedImageSourceConverter = FFImageLoading.Forms.ImageSourceConverter;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class PromoteDemote : ContentView
    {
        private sealed class ItemTemplateLoader
        {
            /// <summary>
            /// Returns a fresh tree on each call, so no controls are shared between items.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The resource indexer throws if the key is absent, so the template fails as soon
                // as it is built when the app dictionary lacks these entries.
                var widthConverter = (IValueConverter)Application.Current.Resources["WidthConverter"];

                var layout = new FlexLayout();

                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.Center,
                    Padding = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(3, 3, 3, 0) })
                };
                FlexLayout.SetAlignSelf(grid, FlexAlignSelf.Center);

                // Row layout: 0 header, 1 thin spacer, 2 auto-sized message, 3 star filler, 4
                // button top, 5 bottom background strip, 6 button bottom. Scaled rows get their
                // height from the converter with the given string parameter.
                grid.RowDefinitions.Add(ScaledRow(widthConverter, "13"));
                grid.RowDefinitions.Add(ScaledRow(widthConverter, "1"));
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                grid.RowDefinitions.Add(ScaledRow(widthConverter, "4"));
                grid.RowDefinitions.Add(ScaledRow(widthConverter, "1"));
                grid.RowDefinitions.Add(ScaledRow(widthConverter, "4"));

                var lowerBackground = new CachedImage
                {
                    Source = ImageFrom("join_lower_bg"),
                    Aspect = Aspect.AspectFill
                };
                // Spans rows 1 through 4, sitting behind the message and the upper part of the
                // button.
                Grid.SetRow(lowerBackground, 1);
                Grid.SetRowSpan(lowerBackground, 4);
                grid.Children.Add(lowerBackground);

                var header = new CachedImage
                {
                    Source = ImageFrom("header_dark"),
                    WidthRequest = Width("100"),
                    Aspect = Aspect.Fill
                };
                Grid.SetRow(header, 0);
                grid.Children.Add(header);

                var medal = new CachedImage
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = Width("33"),
                    HeightRequest = Width("33"),
                    TranslationY = Width("-10"),
                    TranslationX = Width("-11")
                };
                // Stays in the default row 0 but spans rows 0 to 3; start alignment plus the
                // negative translations pull it up and left so it overhangs the header's corner.
                Grid.SetRowSpan(medal, 4);
                medal.SetBinding(CachedImage.SourceProperty, "MedalImage");
                // Visibility follows whatever IsNullReverseConverter returns for the item's Prizes
                // value.
                medal.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Prizes", converter: (IValueConverter)Application.Current.Resources["IsNullReverseConverter"]));
                grid.Children.Add(medal);

                var bottomBackground = new CachedImage
                {
                    Source = ImageFrom("new_popup_bottom_bg"),
                    Aspect = Aspect.Fill
                };
                Grid.SetRow(bottomBackground, 5);
                grid.Children.Add(bottomBackground);

                var title = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = ScaledFontSize(FontSizeType.XXXLarge)
                };
                title.SetBinding(Label.TextProperty, "Title");
                // No row is set, so the title sits in row 0 over the header image, and, being
                // added later, it is drawn above the medal.
                grid.Children.Add(title);

                var message = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = ScaledFontSize(FontSizeType.Medium),
                    Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(3) })
                };
                Grid.SetRow(message, 2);
                message.SetBinding(Label.TextProperty, "Message");
                grid.Children.Add(message);

                var gotItButton = new CustomMrGrid
                {
                    WidthRequest = Width("35"),
                    HorizontalOptions = LayoutOptions.Center
                };
                // The tap command comes from the MR.Gestures grid base type that CustomMrGrid
                // builds on.
                gotItButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "GotItCommand");
                gotItButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
                gotItButton.SetValue(CustomMrGrid.BackgroundImageProperty, "contest_button_blue_bg");
                Grid.SetRow(gotItButton, 4);
                // Covering rows 4 to 6 centres the button across the bottom background strip in
                // row 5.
                Grid.SetRowSpan(gotItButton, 3);

                var gotItLabel = new Label
                {
                    Text = (string)Provide(new TranslationExtension { Text = "GOT IT" }),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontFamily = (string)Application.Current.Resources["ExtraBoldFont"]
                };
                gotItButton.Children.Add(gotItLabel);
                grid.Children.Add(gotItButton);

                layout.Children.Add(grid);
                return layout;
            }

            private static RowDefinition ScaledRow(IValueConverter widthConverter, string parameter)
            {
                var row = new RowDefinition();
                // The "." path binds the height to the whole binding context, so the converter
                // receives the item and uses the parameter to pick the size.
                row.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: widthConverter, converterParameter: parameter));
                return row;
            }

            private static ImageSource ImageFrom(string name)
            {
                // Resolves the name the same way FFImageLoading does for a string in XAML.
                return (ImageSource)new CachedImageSourceConverter().ConvertFromInvariantString(name);
            }

            private static double Width(string parameter)
            {
                return (double)Provide(new WidthExtension { Parameter = parameter });
            }

            private static double ScaledFontSize(FontSizeType size)
            {
                return (double)Provide(new FontSizeExtension { Parameter = size });
            }

            private static object Provide(IMarkupExtension extension)
            {
                // The service provider is null, so only extensions that never read it can be used
                // here.
                return extension.ProvideValue(null);
            }
        }
    }
}
