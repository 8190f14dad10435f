/*
 * Builds, in code, one row view for a match event and binds each element to a property of the
 * row's binding context. A five-column grid holds the description, a pair of event-type icons over
 * a thin separator, the minute, and a player stack. The private helpers turn size parameters into
 * doubles through the Width and FontSize markup extensions, and fetch fonts and converters from
 * the application resources. Every call to LoadDataTemplate returns a new, independent view tree.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Match : Grid
    {
        private sealed class EventRowTemplate
        {
            /// <summary>
            /// Nothing here sets a BindingContext, so every binding below resolves against whatever
            /// context the returned grid is later given.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // The star weights add up to 100, so the columns take 47%, 9%, 9%, 18% and 17% of
                // the row width. For example, a 400-wide row gives column 0 a width of 188 and
                // column 1 a width of 36.
                var grid = new Grid
                {
                    HeightRequest = Width("10"),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(47, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(17, GridUnitType.Star) }
                    }
                };

                // This is a 1-wide white line at 20% alpha, centred in column 1. It is added
                // before the icons, so later children in the same cell draw over it.
                var separator = new BoxView
                {
                    WidthRequest = 1,
                    BackgroundColor = new Color(1, 1, 1, 0.2),
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(separator, 1);
                grid.Children.Add(separator);

                var fieldIcon = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = Width("3"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(fieldIcon, 1);
                // InverseBoolConverter shows this icon only when IsInDeck is false, while deckIcon
                // below is bound to IsInDeck directly. For a boolean value, exactly one of the two
                // icons is visible.
                fieldIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsInDeck", converter: (IValueConverter)Resource("InverseBoolConverter")));
                fieldIcon.SetBinding(CachedImage.SourceProperty, "TypeIcon");
                // The two icons share the TypeIcon source and differ only in tint.
                // EnableSolidColor paints the whole SVG in the tint colour.
                fieldIcon.Transformations.Add(new TintTransformation { HexColor = "#c3bded", EnableSolidColor = true });
                grid.Children.Add(fieldIcon);

                var deckIcon = new SvgCachedImage
                {
                    Aspect = Aspect.AspectFit,
                    WidthRequest = Width("3"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(deckIcon, 1);
                deckIcon.SetBinding(VisualElement.IsVisibleProperty, "IsInDeck");
                deckIcon.SetBinding(CachedImage.SourceProperty, "TypeIcon");
                deckIcon.Transformations.Add(new TintTransformation { HexColor = "#a5f4fb", EnableSolidColor = true });
                grid.Children.Add(deckIcon);

                // The minute label sits in column 2 and takes its text colour from PlayerColor,
                // like the other labels.
                var minuteLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontFamily = (string)Resource("RegularFont"),
                    FontSize = FontSize(FontSizeType.Small)
                };
                Grid.SetColumn(minuteLabel, 2);
                minuteLabel.SetBinding(Label.TextColorProperty, "PlayerColor");
                var minuteSpan = new Span();
                minuteSpan.SetBinding(Span.TextProperty, "Minute");
                // The bound Minute span is followed by a fixed apostrophe span. A Minute of 67
                // therefore renders as 67'.
                var formattedMinute = new FormattedString();
                formattedMinute.Spans.Add(minuteSpan);
                formattedMinute.Spans.Add(new Span { Text = "'" });
                minuteLabel.FormattedText = formattedMinute;
                grid.Children.Add(minuteLabel);

                var playerStack = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(playerStack, 3);
                // The stack spans columns 3 and 4, giving the player names 35% of the row width.
                Grid.SetColumnSpan(playerStack, 2);

                var playerLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)Resource("RegularFont"),
                    FontSize = FontSize(FontSizeType.Small)
                };
                playerLabel.SetBinding(Label.TextProperty, "AwayTeamPlayer");
                playerLabel.SetBinding(Label.TextColorProperty, "PlayerColor");
                playerStack.Children.Add(playerLabel);

                var substituteLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)Resource("RegularFont"),
                    FontSize = FontSize(FontSizeType.Small)
                };
                // This second line sits under the player name in the same stack, because the
                // stack's Spacing is 0.
                substituteLabel.SetBinding(Label.TextProperty, "SubstituteOut");
                // Visibility comes from SubstituteOut through the IsStringEmptyReverseConverter
                // resource. The converter's result must be a boolean for IsVisible.
                substituteLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("SubstituteOut", converter: (IValueConverter)Resource("IsStringEmptyReverseConverter")));
                substituteLabel.SetBinding(Label.TextColorProperty, "PlayerColor");
                playerStack.Children.Add(substituteLabel);

                grid.Children.Add(playerStack);

                // The description is end-aligned in the wide column 0, so its text runs up against
                // the icon column. Long text is cut at the tail.
                var descriptionLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontFamily = (string)Resource("RegularFont"),
                    FontSize = FontSize(FontSizeType.Medium)
                };
                Grid.SetColumn(descriptionLabel, 0);
                descriptionLabel.SetBinding(Label.TextProperty, "Description");
                descriptionLabel.SetBinding(Label.TextColorProperty, "PlayerColor");
                grid.Children.Add(descriptionLabel);

                return grid;
            }

            private static double Width(string parameter)
            {
                // ProvideValue is called with a null service provider, so WidthExtension must not
                // depend on one. The double cast requires it to return a boxed double.
                return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
            }

            private static double FontSize(FontSizeType type)
            {
                // The same rules apply here: FontSizeExtension must work without a service
                // provider and must return a boxed double.
                return (double)((IMarkupExtension)new FontSizeExtension { Parameter = type }).ProvideValue(null);
            }

            private static object Resource(string key)
            {
                // Application.Current must be set before LoadDataTemplate runs. Callers cast the
                // result to string or IValueConverter, so each key must hold a value of that type.
                return Application.Current.Resources[key];
            }
        }
    }
}
