/*
 * Builds the division board's view tree in code as a three-by-three star-sized grid. The
 * leaderboard button, score stack and three half-opaque banners bind to Model flags and navigation
 * commands. Helpers call markup extensions with a null service provider to get scaled sizes,
 * translated text and resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;
namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class DivisionMainBoard : ContentView
    {
        /// <summary>
        /// The NFT button binds to the inverse of IsClaimWinningsEnabled, so it hides while the
        /// claim-winnings banner, placed at the same top-left spot, shows.
        /// </summary>
        private void InitializeComponent()
        {
            var grid = new Grid
            {
                RowSpacing = ScaledWidth("1"),
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ScaledWidth("50")
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            Grid.SetRow(grid, 3);
            Grid.SetColumnSpan(grid, 2);

            // Leaderboard button
            var main_container = new CustomMrGrid();
            Grid.SetRowSpan(main_container, 3);
            Grid.SetColumnSpan(main_container, 3);
            main_container.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigateLeaderboardCommand");
            main_container.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);

            var image = new CachedImage
            {
                WidthRequest = ScaledWidth("45"),
                HeightRequest = ScaledWidth("45"),
                TranslationY = ScaledWidth("-4.75"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            image.SetValue(CachedImage.SourceProperty, ToImageSource("main_leaderboard"));
            main_container.Children.Add(image);
            grid.Children.Add(main_container);

            var rankingLabel = new Label
            {
                Text = Translate("RANKING"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TranslationY = ScaledWidth("0.75"),
                TranslationX = ScaledWidth("-0.3"),
                FontSize = 10.5
            };
            Grid.SetRowSpan(rankingLabel, 3);
            Grid.SetColumnSpan(rankingLabel, 3);
            grid.Children.Add(rankingLabel);

            // Score and promotion target
            var stackLayout = new StackLayout
            {
                Spacing = 0,
                Margin = ScaledThickness(new Thickness(7, 1.5, 7, 0))
            };
            Grid.SetRow(stackLayout, 2);
            Grid.SetColumn(stackLayout, 0);
            Grid.SetColumnSpan(stackLayout, 3);

            var scoreGrid = new Grid();

            var scoreShadowLabel = new Label
            {
                FontFamily = Resource<string>("Gotham"),
                FontSize = ScaledFontSize(FontSizeType.XLarge),
                TextColor = Color.FromHex("#77000000"),
                HorizontalOptions = LayoutOptions.Center,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = ScaledWidth("0.5"),
                TranslationY = ScaledWidth("0.5")
            };
            scoreShadowLabel.SetBinding(Label.TextProperty, "Model.ScoreGoal");
            scoreGrid.Children.Add(scoreShadowLabel);

            var scoreLabel = new Label
            {
                FontFamily = Resource<string>("Gotham"),
                FontSize = ScaledFontSize(FontSizeType.XLarge),
                TextColor = Color.FromHex("#FEBE2A"),
                HorizontalOptions = LayoutOptions.Center,
                TextTransform = TextTransform.Uppercase,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            scoreLabel.SetBinding(Label.TextProperty, "Model.ScoreGoal");
            scoreGrid.Children.Add(scoreLabel);
            stackLayout.Children.Add(scoreGrid);

            var promoteLabel = new Label
            {
                FontFamily = Resource<string>("RegularFont"),
                FontSize = ScaledFontSize(FontSizeType.Medium),
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = ScaledThickness(new Thickness(5, 0))
            };
            promoteLabel.SetBinding(Label.TextProperty, "Model.ToPromote");
            stackLayout.Children.Add(promoteLabel);
            grid.Children.Add(stackLayout);

            // NFT mission banner
            var nftGrid = new Grid
            {
                Opacity = 0.5,
                WidthRequest = ScaledWidth("28"),
                HeightRequest = ScaledWidth("41.5"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            nftGrid.SetBinding(VisualElement.IsVisibleProperty, "Model.IsNFTEnabled");
            Grid.SetRowSpan(nftGrid, 3);
            Grid.SetColumnSpan(nftGrid, 3);

            var nftButton = new CustomMrGrid();
            nftButton.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Model.IsClaimWinningsEnabled", converter: Resource<IValueConverter>("InverseBoolConverter")));
            nftButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            nftButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigatePrevBannerCommand");

            var nftArrowImage = new CachedImage
            {
                WidthRequest = ScaledWidth("5"),
                HeightRequest = ScaledWidth("5"),
                Rotation = 270,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = ScaledWidth("1")
            };
            nftArrowImage.SetValue(CachedImage.SourceProperty, ToImageSource("down_arrow_white"));
            nftButton.Children.Add(nftArrowImage);

            var nftImage = new CachedImage
            {
                WidthRequest = ScaledWidth("21"),
                HeightRequest = ScaledWidth("30"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            nftImage.SetValue(CachedImage.SourceProperty, ToImageSource("nft_banner_mission"));
            nftButton.Children.Add(nftImage);

            var nftLabel = new Label
            {
                Text = Translate("NFT MISSION"),
                FontSize = FixedFontSize(12),
                TranslationX = ScaledWidth("-5"),
                TranslationY = ScaledWidth("23"),
                WidthRequest = ScaledWidth("15"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gold
            };
            nftButton.Children.Add(nftLabel);
            nftGrid.Children.Add(nftButton);
            grid.Children.Add(nftGrid);

            // Claim winnings banner
            var winningsButton = new CustomMrGrid
            {
                Opacity = 0.5,
                WidthRequest = ScaledWidth("28"),
                HeightRequest = ScaledWidth("41.5"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            winningsButton.SetBinding(VisualElement.IsVisibleProperty, "Model.IsClaimWinningsEnabled");
            Grid.SetRowSpan(winningsButton, 3);
            Grid.SetColumnSpan(winningsButton, 3);
            winningsButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            winningsButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigatePrevBannerCommand");

            var winningsArrowImage = new CachedImage
            {
                WidthRequest = ScaledWidth("5"),
                HeightRequest = ScaledWidth("5"),
                Rotation = 270,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = ScaledWidth("1")
            };
            winningsArrowImage.SetValue(CachedImage.SourceProperty, ToImageSource("down_arrow_white"));
            winningsButton.Children.Add(winningsArrowImage);

            var winningsImage = new CachedImage
            {
                WidthRequest = ScaledWidth("15"),
                HeightRequest = ScaledWidth("30"),
                TranslationX = ScaledWidth("2"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            winningsImage.SetValue(CachedImage.SourceProperty, ToImageSource("winnings_cup"));
            winningsButton.Children.Add(winningsImage);

            var winningsLabel = new Label
            {
                Text = Translate("CLAIM\nWINNINGS"),
                FontSize = FixedFontSize(12),
                TranslationX = ScaledWidth("-4"),
                TranslationY = ScaledWidth("23"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gold
            };
            winningsButton.Children.Add(winningsLabel);
            grid.Children.Add(winningsButton);

            // Ten goal pack banner
            var goalPackButton = new CustomMrGrid
            {
                Opacity = 0.5,
                WidthRequest = ScaledWidth("28"),
                HeightRequest = ScaledWidth("41.5"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            goalPackButton.SetBinding(VisualElement.IsVisibleProperty, "Model.IsTenGoalPackActive");
            Grid.SetRowSpan(goalPackButton, 3);
            Grid.SetColumnSpan(goalPackButton, 3);
            goalPackButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            goalPackButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigateNextBannerCommand");

            var goalPackArrowImage = new CachedImage
            {
                WidthRequest = ScaledWidth("5"),
                HeightRequest = ScaledWidth("5"),
                Rotation = 90,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.End,
                TranslationX = ScaledWidth("-1")
            };
            goalPackArrowImage.SetValue(CachedImage.SourceProperty, ToImageSource("down_arrow_white"));
            goalPackButton.Children.Add(goalPackArrowImage);

            var goalPackImage = new CachedImage
            {
                TranslationX = ScaledWidth("-3"),
                WidthRequest = ScaledWidth("13"),
                Rotation = 10,
                HeightRequest = ScaledWidth("28"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            goalPackImage.SetValue(CachedImage.SourceProperty, ToImageSource("tengoal_pack"));
            goalPackButton.Children.Add(goalPackImage);

            var goalPackLabel = new Label
            {
                Text = Translate("10 GOAL PACK"),
                FontSize = FixedFontSize(12),
                TranslationY = ScaledWidth("25"),
                TranslationX = ScaledWidth("4"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Gold
            };
            goalPackButton.Children.Add(goalPackLabel);
            grid.Children.Add(goalPackButton);

            Content = grid;
        }

        private static double ScaledWidth(string parameter)
        {
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static Thickness ScaledThickness(Thickness parameter)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double ScaledFontSize(FontSizeType parameter)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double FixedFontSize(double parameter)
        {
            return (double)((IMarkupExtension)new FixedFontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static string Translate(string text)
        {
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue(null);
        }

        private static T Resource<T>(string key)
        {
            // Casts directly, so a missing key or a wrong type throws.
            return (T)Application.Current.Resources[key];
        }

        private static object ToImageSource(string name)
        {
            return new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(name);
        }
    }
}
