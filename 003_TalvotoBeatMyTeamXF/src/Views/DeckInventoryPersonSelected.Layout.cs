/*
 * Builds in code the visual tree of a selected person card: a background image, a four-row,
 * four-column star-sized card grid whose images and labels bind to the binding context, a tappable
 * glow image bound to TappedCommand, and an outer overlay. Sizes, margins, fonts and texts come
 * from markup extensions called directly, and styles and fonts come from application resources.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class DeckInventoryPersonSelected : Grid
    {
        /// <summary>
        /// Set only at the end of InitializeComponent, after the whole tree is built.
        /// </summary>
        private Label Level;
        private DeckInventoryPersonOuter outerContent;

        private void InitializeComponent()
        {
            VerticalOptions = LayoutOptions.Start;
            HorizontalOptions = LayoutOptions.Start;
            WidthRequest = Width("27");
            Margin = ThicknessOf(new Thickness(0.5, 0));

            var background = new CachedImage
            {
                Aspect = Aspect.Fill,
                Source = "selectedCard_backgr",
                TranslationY = Width("-1.5")
            };
            Children.Add(background);

            var card = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = Width("32"),
                Margin = ThicknessOf(new Thickness(1.5, 0))
            };
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(41, GridUnitType.Star) });
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(29, GridUnitType.Star) });
            card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            card.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });

            var cardBackground = new PancakeView
            {
                BackgroundColor = Color.FromHex("#041736"),
                CornerRadius = new CornerRadius(7, 7, 0, 0)
            };
            Grid.SetColumnSpan(cardBackground, 4);
            Grid.SetRowSpan(cardBackground, 4);
            card.Children.Add(cardBackground);

            var personImage = new CachedImage
            {
                Style = Resource<Style>("ImagePerson")
            };
            Grid.SetColumnSpan(personImage, 4);
            Grid.SetRowSpan(personImage, 3);
            personImage.SetBinding(CachedImage.SourceProperty, "Image");
            card.Children.Add(personImage);

            var shade = new Frame
            {
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(1, 0),
                    EndPoint = new Point(1, 1),
                    GradientStops =
                    {
                        new Xamarin.Forms.GradientStop(Color.Transparent, 0.1f),
                        new Xamarin.Forms.GradientStop(Color.Transparent, 0.2f),
                        new Xamarin.Forms.GradientStop(Color.FromRgba(0, 0, 0, 0.6), 0.3f),
                        new Xamarin.Forms.GradientStop(Color.Black, 0.7f)
                    }
                }
            };
            Grid.SetColumnSpan(shade, 4);
            Grid.SetRowSpan(shade, 3);
            card.Children.Add(shade);

            var rarityShadow = new CachedImage { Aspect = Aspect.Fill };
            Grid.SetColumnSpan(rarityShadow, 4);
            Grid.SetRowSpan(rarityShadow, 4);
            rarityShadow.SetBinding(CachedImage.SourceProperty, "RarityShadowImage");
            card.Children.Add(rarityShadow);

            var positionImage = new SvgCachedImage { Aspect = Aspect.Fill };
            positionImage.SetBinding(CachedImage.SourceProperty, "PersonPositionImage");
            card.Children.Add(positionImage);

            var position = new Label
            {
                TranslationX = Width("1.5"),
                HorizontalOptions = LayoutOptions.Start,
                FontFamily = Resource<string>("SemiBoldFont"),
                FontSize = FontSizeOf(FontSizeType.XXSmall),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center
            };
            position.SetBinding(Label.TextProperty, "Position");
            card.Children.Add(position);

            var captainImage = new CachedImage
            {
                Source = "captain",
                Aspect = Aspect.Fill
            };
            Grid.SetColumn(captainImage, 1);
            Grid.SetColumnSpan(captainImage, 3);
            captainImage.SetBinding(IsVisibleProperty, "Captain");
            card.Children.Add(captainImage);

            var captain = new Label
            {
                TranslationX = Width("1"),
                FontFamily = Resource<string>("SemiBoldFont"),
                FontSize = FontSizeOf(FontSizeType.XXSmall),
                Text = Translate("CAPTAIN"),
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(captain, 1);
            Grid.SetColumnSpan(captain, 3);
            captain.SetBinding(IsVisibleProperty, "Captain");
            card.Children.Add(captain);

            var info = new StackLayout
            {
                Margin = ThicknessOf(new Thickness(2, 0, 2, 0)),
                Spacing = 0,
                VerticalOptions = LayoutOptions.End,
                TranslationY = Width("-1")
            };
            Grid.SetColumnSpan(info, 4);
            Grid.SetRow(info, 1);
            Grid.SetRowSpan(info, 2);

            var average = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = Width("7"),
                Margin = ThicknessOf(new Thickness(0, 0, 0, 1)),
                TranslationX = Width("-1.25")
            };

            var rarityAverage = new SvgCachedImage
            {
                Style = Resource<Style>("RarityImage")
            };
            rarityAverage.SetBinding(CachedImage.SourceProperty, "RarityAvgImage");
            average.Children.Add(rarityAverage);

            var averageTexts = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = Width("-0.5"),
                TranslationY = Width("-0.25")
            };

            var averageValue = new Label
            {
                FontSize = FixedFontSizeOf(11),
                FontFamily = Resource<string>("BoldFont"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            averageValue.SetBinding(Label.TextProperty, "AverageText");
            averageTexts.Children.Add(averageValue);

            var averageCaption = new Label
            {
                Text = Translate("AVR GOALS"),
                FontSize = 4.5,
                FontFamily = Resource<string>("MediumFont"),
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black
            };
            averageCaption.SetBinding(IsVisibleProperty, new Binding("IsEpic", converter: Resource<IValueConverter>("InverseBoolConverter")));
            averageTexts.Children.Add(averageCaption);

            average.Children.Add(averageTexts);
            info.Children.Add(average);

            var name = new Label
            {
                FontFamily = Resource<string>("SemiBoldFont"),
                FontSize = FontSizeOf(FontSizeType.XSmall),
                TextColor = Color.FromHex("#FFDD30"),
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            name.SetBinding(Label.TextProperty, "Name");
            info.Children.Add(name);

            var team = new Label
            {
                FontFamily = Resource<string>("SemiBoldFont"),
                FontSize = FontSizeOf(FontSizeType.XSmall),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            team.SetBinding(Label.TextProperty, "Team");
            info.Children.Add(team);

            card.Children.Add(info);

            var rarityLevel = new SvgCachedImage { Aspect = Aspect.Fill };
            Grid.SetColumnSpan(rarityLevel, 4);
            Grid.SetRow(rarityLevel, 3);
            rarityLevel.SetBinding(CachedImage.SourceProperty, "RarityLevelImage");
            card.Children.Add(rarityLevel);

            var levelRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = Width("1.5"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumnSpan(levelRow, 4);
            Grid.SetRow(levelRow, 3);

            var level = new Label
            {
                MaxLines = 7,
                TextTransform = TextTransform.Uppercase,
                HorizontalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = Resource<Style>("LabelLevel")
            };
            level.SetBinding(Label.TextProperty, "Level");
            levelRow.Children.Add(level);

            var goalPointsSpan = new Span();
            goalPointsSpan.SetBinding(Span.TextProperty, new Binding("GoalPoints", stringFormat: "x{0}"));
            var goalPointsTextSpan = new Span();
            goalPointsTextSpan.SetBinding(Span.TextProperty, new Binding("GPText", stringFormat: " {0}"));
            var goalPoints = new Label
            {
                MaxLines = 5,
                Style = Resource<Style>("LabelLevel"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans = { goalPointsSpan, goalPointsTextSpan }
                }
            };
            levelRow.Children.Add(goalPoints);

            card.Children.Add(levelRow);
            Children.Add(card);

            var glow = new CachedImage
            {
                Aspect = Aspect.Fill,
                Source = "player_glow",
                IsEnabled = true,
                HeightRequest = Width("37"),
                VerticalOptions = LayoutOptions.Start,
                TranslationY = Width("-1.25"),
                Scale = 1.1
            };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "TappedCommand");
            glow.GestureRecognizers.Add(tap);
            Children.Add(glow);

            var outer = new DeckInventoryPersonOuter();
            Children.Add(outer);

            Level = level;
            outerContent = outer;
        }

        private static T Resource<T>(string key)
        {
            // A missing key or a value of another type makes this throw.
            return (T)Application.Current.Resources[key];
        }

        private static double Width(string parameter)
        {
            // ProvideValue gets a null service provider, so these helpers rely on each extension
            // computing its value without one.
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static Thickness ThicknessOf(Thickness parameter)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double FontSizeOf(FontSizeType parameter)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double FixedFontSizeOf(double parameter)
        {
            return (double)((IMarkupExtension)new FixedFontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static string Translate(string text)
        {
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue(null);
        }
    }
}
