// The two event-row templates that Match's code-built InitializeComponent (Match.Layout.cs) hands to
// MatchesDetailDataTemplates: the home row (the layout of Match.xaml, which stays out of the build
// because its x:Class is this card) and the away row (EventRowTemplate, Match.AwayRowTemplate.cs).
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
        /// <summary>
        /// Each call returns a freshly built away row, so no two list items share an element.
        /// </summary>
        private object LoadAwayTeamTemplate()
        {
            return new EventRowTemplate().LoadDataTemplate();
        }

        /// <summary>
        /// Builds one home-team event row: player names on the left, then the minute, the event
        /// icon over a separator, and the description on the right.
        /// </summary>
        private object LoadHomeTeamTemplate()
        {
            // The star weights add up to 100, so each is a share of the row's width; on a 360-wide
            // row the columns get 136.8, 32.4, 32.4 and 158.4.
            var grid = new Grid
            {
                HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "10" }),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) }
                }
            };

            // A 1-wide centred line in the icon column; #33ffffff is white at an alpha of 0x33. It
            // is added before the icons, so the icons are drawn over it.
            var separator = new BoxView { WidthRequest = 1, BackgroundColor = Color.FromHex("#33ffffff"), HorizontalOptions = LayoutOptions.Center };
            Grid.SetColumn(separator, 2);
            grid.Children.Add(separator);

            // One icon for events outside the deck, one for events of a deck player; IsInDeck shows one of them.
            grid.Children.Add(CreateEventIcon("#c3bded", new Binding("IsInDeck", converter: (IValueConverter)FindResource("InverseBoolConverter"))));
            grid.Children.Add(CreateEventIcon("#a5f4fb", new Binding("IsInDeck")));

            // The minute is two spans, the bound Minute and a literal apostrophe, so a Minute of
            // 45 shows as 45'. The label's PlayerColor applies to both spans.
            var minuteSpan = new Span();
            minuteSpan.SetBinding(Span.TextProperty, "Minute");
            var minute = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontFamily = (string)FindResource("RegularFont"),
                FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.Small }),
                FormattedText = new FormattedString { Spans = { minuteSpan, new Span { Text = "'" } } }
            };
            Grid.SetColumn(minute, 1);
            minute.SetBinding(Label.TextColorProperty, "PlayerColor");
            grid.Children.Add(minute);

            // No column is set on this stack, so it stays in column 0. End alignment pushes the
            // names against the minute column, and zero spacing keeps the substitute's line tight
            // under the player's.
            var players = new StackLayout { Spacing = 0, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End };
            players.Children.Add(CreateRowLabel("HomeTeamPlayer", TextAlignment.End, FontSizeType.Small));
            var substituteOut = CreateRowLabel("SubstituteOut", TextAlignment.End, FontSizeType.Small);
            substituteOut.SetBinding(IsVisibleProperty, new Binding("SubstituteOut", converter: (IValueConverter)FindResource("IsStringEmptyReverseConverter")));
            players.Children.Add(substituteOut);
            grid.Children.Add(players);

            // The description uses the larger Medium size and starts at the left edge of the
            // widest column.
            var description = CreateRowLabel("Description", TextAlignment.Start, FontSizeType.Medium);
            Grid.SetColumn(description, 3);
            grid.Children.Add(description);

            return grid;
        }

        /// <summary>
        /// Both icons sit in column 2 and load the same TypeIcon. The caller passes in the
        /// visibility binding, so this one builder can make both. The tint transformation recolours
        /// the SVG to the given hex colour.
        /// </summary>
        private static SvgCachedImage CreateEventIcon(string tint, Binding isVisible)
        {
            var icon = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "3" }),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(icon, 2);
            icon.SetBinding(IsVisibleProperty, isVisible);
            icon.SetBinding(CachedImage.SourceProperty, "TypeIcon");
            icon.Transformations.Add(new TintTransformation { HexColor = tint, EnableSolidColor = true });
            return icon;
        }

        /// <summary>
        /// Each text label in the row is a single line that cuts long text with an ellipsis instead
        /// of wrapping, and takes its colour from PlayerColor like the minute, so the whole row
        /// shares one colour.
        /// </summary>
        private Label CreateRowLabel(string path, TextAlignment alignment, FontSizeType fontSize)
        {
            var label = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalTextAlignment = alignment,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (string)FindResource("RegularFont"),
                FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = fontSize })
            };
            label.SetBinding(Label.TextProperty, path);
            label.SetBinding(Label.TextColorProperty, "PlayerColor");
            return label;
        }
    }
}
