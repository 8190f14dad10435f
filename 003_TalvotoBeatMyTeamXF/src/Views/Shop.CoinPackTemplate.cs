/*
 * Builds in code the visual tree for one coin pack tile in the shop: a three-row grid with the
 * coin picture on top, a quantity caption in the middle and a button area at the bottom.
 * Everything that varies per pack is bound by property name to the item's binding context (Type,
 * Quantity, IsLocked, IsAds, PurchasePriceAmount, TimeRemaining, TappedCommand), so one tree
 * serves any pack. Sizes, fonts and translated texts come from the app's markup extensions,
 * evaluated once through Provide. The bottom row shows a diamond price, a "GET NOW!" ad offer or a
 * "NEXT" countdown, chosen by the IsAds and IsLocked bindings.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Shop : Grid
    {
        private sealed partial class CoinPackDataTemplate
        {
            /// <summary>
            /// Builds a fresh element tree on every call, and returns it as object. It looks up app
            /// resources by key, so each key used here must exist in Application.Current.Resources
            /// when it runs.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Looked up once and shared by three bindings that show an element when the bound
                // flag is false.
                var inverseBoolConverter = (IValueConverter)Application.Current.Resources["InverseBoolConverter"];

                // The star rows 65*, 17* and 18* add up to 100, so each row takes that share of
                // the height. For example, a 200-unit-high tile gives rows of 130, 34 and 36.
                var grid = new CustomMrGrid
                {
                    RowSpacing = 0,
                    HeightRequest = Provide<double>(new WidthExtension { Parameter = "45" }),

                    RowDefinitions =
                    {
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("65*") },
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("17*") },
                        new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("18*") },
                    }
                };
                // Turns on the grid's tap animation, and binds the item's TappedCommand so the
                // whole tile acts as one tap target.
                grid.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
                grid.SetBinding(MR.Gestures.Grid.TappedCommandProperty, new Binding("TappedCommand"));

                // No row is set, so the background sits in row 0 only, behind the coin image.
                var background = new CachedImage
                {
                    Source = "coinpack_bg",
                    Aspect = Aspect.Fill
                };

                // Width and height come from the same extension value, so the coin image stays
                // square.
                var coinImage = new CachedImage
                {
                    WidthRequest = Provide<double>(new WidthExtension { Parameter = "25" }),
                    HeightRequest = Provide<double>(new WidthExtension { Parameter = "25" }),
                    HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center
                };
                // The picture is chosen by passing the item's Type through the CoinImageConverter
                // resource.
                coinImage.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: (IValueConverter)Application.Current.Resources["CoinImageConverter"]));

                var quantityBackground = new CachedImage
                {
                    Source = "shopitem_quantity_bg",
                    Aspect = Aspect.Fill,
                };
                // Row 1 holds this background, and the quantity label is stacked over it in the
                // same cell.
                Grid.SetRow(quantityBackground, 1);

                var quantitySpan = new Span
                {
                    FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Medium }),
                    FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                    TextColor = Color.FromHex("FFEA60")
                };
                // The converter runs first and StringFormat wraps its result. If the converter
                // returns "500", the span reads "+ 500".
                quantitySpan.SetBinding(Span.TextProperty, new Binding("Quantity", converter: (IValueConverter)Application.Current.Resources["TextQuantityFormattedConverters"], stringFormat: "+ {0}"));

                // Three spans make one line: the formatted quantity, a space, then the translated
                // "COINS" in a smaller regular font.
                var quantityLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,

                    FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            quantitySpan,

                            new Span { Text = " " },

                            new Span
                            {
                                Text = Provide<string>(new TranslationExtension { Text = "COINS" }),
                                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Small }),
                                FontFamily = (string)Application.Current.Resources["RegularFont"],
                                TextColor = Color.FromHex("D4EBF1")
                            },
                        }
                    },
                };
                Grid.SetRow(quantityLabel, 1);

                // A 40% black layer that dims the coin and quantity while the pack is locked.
                var lockedOverlay = new Frame
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 0.4),
                    CornerRadius = Provide<float>(new FloatExtension { Parameter = "2" }),
                };
                // Starting at row 0 by default and spanning 2, the overlay covers rows 0 and 1 but
                // leaves the button row clear.
                Grid.SetRowSpan(lockedOverlay, 2);
                lockedOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked"));

                var buyButtonImage = new CachedImage
                {
                    Source = "button_shop_blue",
                    Aspect = Aspect.Fill,
                    Scale = 1.05
                };
                Grid.SetRow(buyButtonImage, 2);
                // The buy image shows when IsAds is false and the ads image when it is true, so
                // exactly one button image fills row 2.
                buyButtonImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds", converter: inverseBoolConverter));

                var adsButtonImage = new CachedImage
                {
                    Source = "button_ads_green",
                    Aspect = Aspect.Fill,
                    Scale = 1.05
                };
                Grid.SetRow(adsButtonImage, 2);
                adsButtonImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds"));

                var priceLabel = new Label
                {
                    FontFamily = (string)Application.Current.Resources["SemiBoldFont"],
                    FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Medium }),
                    TextColor = Color.FromHex("C2EEFF"),
                    HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                    TranslationY = Provide<double>(new HeightExtension { Parameter = -0.15 }),
                };
                // Shows PurchasePriceAmount as it is, next to the diamond icon.
                priceLabel.SetBinding(Label.TextProperty, new Binding("PurchasePriceAmount"));

                var priceStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 2,
                    HorizontalOptions = LayoutOptions.Center,
                    TranslationY = Provide<double>(new WidthExtension { Parameter = "-0.75" }),
                    VerticalOptions = LayoutOptions.Center,

                    Children =
                    {
                        priceLabel,

                        new CachedImage
                        {
                            Source = "icon_diamond",
                            Aspect = Aspect.AspectFit,
                            HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center,
                            WidthRequest = Provide<double>(new WidthExtension { Parameter = "4" }),
                        },
                    }
                };
                Grid.SetRow(priceStack, 2);
                // Bound to IsAds only, not to IsLocked, so its visibility does not change when the
                // lock flag changes.
                priceStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds", converter: inverseBoolConverter));

                var getNowStack = new StackLayout
                {
                    Spacing = Provide<double>(new WidthExtension { Parameter = "1" }),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2, 0, 1, 0) }),
                    TranslationY = Provide<double>(new WidthExtension { Parameter = "-0.5" }),
                    VerticalOptions = LayoutOptions.Center,

                    Children =
                    {
                        new CachedImage
                        {
                            Source = "icon_ads",
                            WidthRequest = Provide<double>(new WidthExtension { Parameter = "4" }),
                        },

                        new Label
                        {
                            Text = Provide<string>(new TranslationExtension { Text = "GET NOW!" }),
                            FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 11 }),
                            HorizontalTextAlignment = TextAlignment.Center,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            TranslationY = Provide<double>(new WidthExtension { Parameter = "-0.25" }),
                        },
                    }
                };
                // Visible only when IsAds is true. Because it sits inside unlockedGrid, it also
                // needs IsLocked to be false before it can show.
                getNowStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds"));

                var unlockedGrid = new Grid
                {
                    Children =
                    {
                        getNowStack
                    }
                };
                Grid.SetRow(unlockedGrid, 2);
                // Hides the "GET NOW!" offer whenever IsLocked is true; nextStack takes that
                // place.
                unlockedGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: inverseBoolConverter));

                var timeRemainingSpan = new Span();
                // Binding the span to TimeRemaining lets the countdown text update as that
                // property changes, with no rebuild of the tile.
                timeRemainingSpan.SetBinding(Span.TextProperty, new Binding("TimeRemaining"));

                var nextStack = new StackLayout
                {
                    Spacing = Provide<double>(new WidthExtension { Parameter = "1" }),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    TranslationY = Provide<double>(new WidthExtension { Parameter = "-0.75" }),
                    VerticalOptions = LayoutOptions.Center,

                    Children =
                    {
                        new CachedImage
                        {
                            Source = "icon_ads",
                            WidthRequest = Provide<double>(new WidthExtension { Parameter = "4" }),
                        },

                        new Label
                        {
                            FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 14 }),
                            TranslationY = Provide<double>(new WidthExtension { Parameter = "-0.25" }),

                            FormattedText = new FormattedString
                            {
                                Spans =
                                {
                                    new Span { Text = Provide<string>(new TranslationExtension { Text = "NEXT" }) },
                                    new Span { Text = " " },
                                    timeRemainingSpan,
                                },
                            },
                        },
                    }
                };
                Grid.SetRow(nextStack, 2);
                // Shows the "NEXT" countdown only while IsLocked is true; it is the reverse of
                // unlockedGrid.
                nextStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked"));

                // The order of Children.Add sets the drawing order, with later children on top.
                // Backgrounds come first, the overlay covers the coin and quantity, and the button
                // images lie under the texts in row 2.
                grid.Children.Add(background);
                grid.Children.Add(coinImage);
                grid.Children.Add(quantityBackground);
                grid.Children.Add(quantityLabel);
                grid.Children.Add(lockedOverlay);
                grid.Children.Add(buyButtonImage);
                grid.Children.Add(adsButtonImage);
                grid.Children.Add(priceStack);
                grid.Children.Add(unlockedGrid);
                grid.Children.Add(nextStack);

                // The finished grid is returned as the only child of a StackLayout.
                return new StackLayout
                {
                    Children =
                    {
                        grid
                    }
                };
            }

            /// <summary>
            /// Evaluates a markup extension with a null service provider and casts the result to T.
            /// It only works with extensions that don't need services, and the cast throws if the
            /// extension returns another type. For example, Provide&lt;double&gt;(new
            /// WidthExtension { Parameter = "25" }) must give back a double.
            /// </summary>
            private static T Provide<T>(IMarkupExtension extension) => (T)extension.ProvideValue(null);
        }
    }
}
