/*
 * Builds the top-scorer view in code: a five-row grid whose row heights go through the
 * "WidthConverter" resource, holding a header label, a tappable grid bound to Model.TopScorer, and
 * a close icon, all registered by name.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    public partial class TopScorer : ContentView
    {
        private void InitializeComponent()
        {
            var leaderboardTemplate = new DataTemplate();
            var templateLoader = new ItemTemplate
            {
                parentValues = new object[] { leaderboardTemplate, this },
                root = this
            };
            ((IDataTemplate)leaderboardTemplate).LoadTemplate = templateLoader.LoadDataTemplate;
            Resources.Add("LeaderboardTemplate", leaderboardTemplate);

            var widthConverter = (IValueConverter)FindResource("WidthConverter");

            var rootGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Center
            };
            rootGrid.RowDefinitions.Add(CreateScaledRow(widthConverter, "15"));
            rootGrid.RowDefinitions.Add(CreateScaledRow(widthConverter, "40"));
            rootGrid.RowDefinitions.Add(CreateScaledRow(widthConverter, "10"));
            rootGrid.RowDefinitions.Add(CreateScaledRow(widthConverter, "10"));
            rootGrid.RowDefinitions.Add(CreateScaledRow(widthConverter, "20"));

            labelTheBest = new Label
            {
                StyleId = "labelTheBest",
                Opacity = 0,
                TranslationY = (double)ProvideValue(new WidthExtension { Parameter = "5" }),
                FontSize = (double)ProvideValue(new FixedFontSizeExtension { Parameter = 24d }),
                Text = "TOP SCORER OF WEEK",
                TextColor = Color.FromRgb(175, 250, 59),
                FontFamily = (string)FindResource("SemiBoldFont"),
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(labelTheBest, 0);
            rootGrid.Children.Add(labelTheBest);

            topGrid = new Grid
            {
                StyleId = "topGrid",
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(15, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(70, GridUnitType.Star) }
                }
            };
            Grid.SetRow(topGrid, 1);
            var topScorerTap = new TapGestureRecognizer();
            topScorerTap.SetBinding(TapGestureRecognizer.CommandProperty, "TSOWTappedCommand");
            topGrid.GestureRecognizers.Add(topScorerTap);

            var userNameLabel = new Label
            {
                Opacity = 0,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = (double)ProvideValue(new FixedFontSizeExtension { Parameter = 16d })
            };
            userNameLabel.SetBinding(Label.TextProperty, "Model.TopScorer.UserName");
            Grid.SetRow(userNameLabel, 0);
            topGrid.Children.Add(userNameLabel);

            var goalsLabel = new Label
            {
                Opacity = 0,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromRgb(157, 254, 49),
                FontSize = (double)ProvideValue(new FontSizeExtension { Parameter = FontSizeType.XLarge }),
                FontFamily = (string)FindResource("BoldFont")
            };
            goalsLabel.SetBinding(Label.TextProperty, new Binding("Model.TopScorer.Goals", stringFormat: "{0} GOAL"));
            Grid.SetRow(goalsLabel, 1);
            topGrid.Children.Add(goalsLabel);

            var userImageFrame = new Frame
            {
                Scale = 0,
                BackgroundColor = Color.FromRgb(20, 40, 80),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "25" }),
                HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "25" }),
                CornerRadius = (float)ProvideValue(new FloatExtension { Parameter = "20" })
            };
            Grid.SetRow(userImageFrame, 2);

            var userImage = new CachedImage
            {
                ErrorPlaceholder = "nophoto",
                WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "22" }),
                HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "22" }),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            userImage.SetBinding(CachedImage.SourceProperty, "Model.TopScorer.UserImage");
            userImageFrame.Content = userImage;
            topGrid.Children.Add(userImageFrame);
            rootGrid.Children.Add(topGrid);

            closeButton = new CachedImage
            {
                StyleId = "closeButton",
                Opacity = 0,
                Source = "close_icon",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = (double)ProvideValue(new WidthExtension { Parameter = "6.5" }),
                HeightRequest = (double)ProvideValue(new WidthExtension { Parameter = "6.5" }),
                TranslationX = (double)ProvideValue(new WidthExtension { Parameter = "-3" }),
                TranslationY = (double)ProvideValue(new WidthExtension { Parameter = "0.5" })
            };
            Grid.SetRow(closeButton, 0);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseTappedCommand");
            closeButton.GestureRecognizers.Add(closeTap);
            rootGrid.Children.Add(closeButton);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("labelTheBest", labelTheBest);
            nameScope.RegisterName("topGrid", topGrid);
            nameScope.RegisterName("closeButton", closeButton);

            Content = rootGrid;
        }

        private static RowDefinition CreateScaledRow(IValueConverter widthConverter, string parameter)
        {
            var row = new RowDefinition();
            // Path "." hands the binding context itself to the converter, together with this row's
            // parameter string.
            row.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: widthConverter, converterParameter: parameter));
            return row;
        }

        private static object ProvideValue(IMarkupExtension extension)
        {
            return extension.ProvideValue(null);
        }

        /// <summary>
        /// Checks this view's resources first, then application resources, whose indexer throws on
        /// a missing key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
