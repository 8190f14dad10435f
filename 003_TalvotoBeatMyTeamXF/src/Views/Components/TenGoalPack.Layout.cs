/*
 * Builds the ten-goal pack view in code as a four-row, three-column grid. It holds a description,
 * the pack image or its looping animation, a bound row of progress dots, a progress counter or
 * claim button, and a leaderboard shortcut. Sizes, fonts, margins and text come from markup
 * extensions through small static helpers. Converters and the dot template are added to Resources
 * first, so FindResource can resolve them before elements bind.
 */
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.Extensions;
using Lottie.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components
{
    public partial class TenGoalPack : ContentView
    {
        private void InitializeComponent()
        {
            Resources.Add("ListItemAnimationConverter", new ListItemAnimationConverter());
            Resources.Add("TenGoalPackIsClaimConverter", new TenGoalPackIsClaimConverter());
            Resources.Add("TenGoalMissionContentConverter", new TenGoalMissionContentConverter());
            Resources.Add("DailyMissionDescriptionConverter", new DailyMissionDescriptionConverter());
            Resources.Add("DotTemplate", new DataTemplate(LoadDotTemplate));

            var rootGrid = new Grid
            {
                HeightRequest = Width("43"),
                VerticalOptions = LayoutOptions.Center
            };

            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(32, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(38, GridUnitType.Star) });
            var dotsRow = new RowDefinition();
            dotsRow.SetBinding(RowDefinition.HeightProperty,
                new Binding(".", converter: (IValueConverter)FindResource("WidthConverter"), converterParameter: "3"));
            rootGrid.RowDefinitions.Add(dotsRow);
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(22, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });

            // Description
            var descriptionLabel = new Label
            {
                Text = Translate("Score_10_Goal_Desc"),
                FontSize = FontSizeValue(FontSizeType.Small),
                VerticalOptions = LayoutOptions.Center,
                Margin = ThicknessValue(new Thickness(2, 0, 2, 0))
            };
            Grid.SetRow(descriptionLabel, 1);
            Grid.SetColumn(descriptionLabel, 2);
            rootGrid.Children.Add(descriptionLabel);

            // Pack image and animation
            var packGrid = new Grid
            {
                Margin = ThicknessValue(new Thickness(0, 1, 0, 0)),
                HeightRequest = Width("25")
            };
            Grid.SetRow(packGrid, 0);
            Grid.SetColumn(packGrid, 1);
            Grid.SetRowSpan(packGrid, 2);

            packGrid.Children.Add(new CachedImage { Source = "glow" });

            var packImage = new CachedImage
            {
                Source = "tengoal_pack",
                Margin = ThicknessValue(new Thickness(1.5))
            };
            packImage.SetBinding(IsVisibleProperty,
                new Binding("PermanentMission.IsTenGoalAnimated", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            packGrid.Children.Add(packImage);

            var animationGrid = new CustomMrGrid();
            animationGrid.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            animationGrid.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "PermanentMission.ClaimMissionCommand");
            animationGrid.SetBinding(IsVisibleProperty, "PermanentMission.IsTenGoalAnimated");

            var packAnimation = new AnimationView();
            packAnimation.SetValue(AnimationView.IsPlayingProperty, true);
            packAnimation.SetValue(AnimationView.LoopProperty, true);
            packAnimation.SetBinding(AnimationView.AnimationProperty, "PermanentMission.AnimationName");
            packAnimation.Scale = 1.27;
            animationGrid.Children.Add(packAnimation);

            packGrid.Children.Add(animationGrid);
            rootGrid.Children.Add(packGrid);

            // Progress dots
            var dotsLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                TranslationY = Width("1"),
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(dotsLayout, 2);
            Grid.SetColumn(dotsLayout, 0);
            Grid.SetColumnSpan(dotsLayout, 3);

            list = new RepeatableWrapLayout
            {
                StyleId = "list",
                Spacing = Width("2.1")
            };
            list.SetBinding(RepeatableWrapLayout.ItemsSourceProperty, "PermanentMission.Dots");
            list.ItemTemplate = (DataTemplate)FindResource("DotTemplate");
            list.SetBinding(AutomationIdProperty,
                new Binding("PermanentMission.Dots", converter: (IValueConverter)FindResource("ListItemAnimationConverter"), converterParameter: list));
            dotsLayout.Children.Add(list);
            rootGrid.Children.Add(dotsLayout);

            // Progress count
            var progressFrame = new Frame
            {
                CornerRadius = FloatValue("3"),
                Padding = ThicknessValue(new Thickness(2, 1)),
                BackgroundColor = Color.FromHex("#669E008B"),
                VerticalOptions = LayoutOptions.Center,
                TranslationY = Width("-1"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(progressFrame, 3);
            Grid.SetColumnSpan(progressFrame, 3);
            progressFrame.SetBinding(IsVisibleProperty,
                new Binding("PermanentMission", converter: (IValueConverter)FindResource("TenGoalPackIsClaimConverter"), converterParameter: "1"));

            var progressColor = Color.FromHex("#609936");
            var countSpan = new Span { TextColor = progressColor };
            countSpan.SetBinding(Span.TextProperty, "PermanentMission.DotsCount");

            var progressText = new FormattedString();
            progressText.Spans.Add(countSpan);
            progressText.Spans.Add(new Span { Text = " / ", TextColor = progressColor });
            progressText.Spans.Add(new Span { Text = "10 ", TextColor = progressColor });
            progressText.Spans.Add(new Span { Text = Translate("Goals in Contests"), TextColor = Color.FromHex("#BDB7D1") });

            progressFrame.Content = new Label { FormattedText = progressText };
            rootGrid.Children.Add(progressFrame);

            // Claim button
            var claimFrame = new CustomMrFrame();
            claimFrame.SetValue(CustomMrFrame.IsScaleAnimationProperty, true);
            claimFrame.SetValue(CustomMrFrame.IsTappedAnimationProperty, true);
            claimFrame.SetBinding(IsVisibleProperty,
                new Binding("PermanentMission", converter: (IValueConverter)FindResource("TenGoalPackIsClaimConverter")));
            claimFrame.SetBinding(MR.Gestures.Frame.TappedCommandProperty, "PermanentMission.ClaimMissionCommand");
            claimFrame.CornerRadius = FloatValue("3");
            Grid.SetRow(claimFrame, 3);
            Grid.SetColumnSpan(claimFrame, 3);
            claimFrame.Padding = ThicknessValue(new Thickness(2, 1));
            claimFrame.BackgroundColor = Color.FromHex("#AA1398F5");
            claimFrame.VerticalOptions = LayoutOptions.Center;
            claimFrame.TranslationY = Width("-1");
            claimFrame.HorizontalOptions = LayoutOptions.Center;
            claimFrame.WidthRequest = Width("17");
            claimFrame.Content = new Label
            {
                Text = Translate("CLAIM"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            rootGrid.Children.Add(claimFrame);

            // Leaderboards shortcut
            var leaderboardGrid = new CustomMrGrid();
            Grid.SetRowSpan(leaderboardGrid, 4);
            Grid.SetColumnSpan(leaderboardGrid, 3);
            leaderboardGrid.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            leaderboardGrid.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigatePrevBannerCommand");
            leaderboardGrid.Opacity = 0.5;
            leaderboardGrid.WidthRequest = Width("28");
            leaderboardGrid.HeightRequest = Width("41.5");
            leaderboardGrid.VerticalOptions = LayoutOptions.Start;
            leaderboardGrid.HorizontalOptions = LayoutOptions.Start;
            leaderboardGrid.TranslationY = Width("-3");

            leaderboardGrid.Children.Add(new CachedImage
            {
                Source = "down_arrow_white",
                WidthRequest = Width("5"),
                HeightRequest = Width("5"),
                Rotation = 270,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = Width("1")
            });

            leaderboardGrid.Children.Add(new CachedImage
            {
                Source = "main_leaderboard",
                WidthRequest = Width("25"),
                HeightRequest = Width("32"),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                TranslationX = Width("1")
            });

            leaderboardGrid.Children.Add(new Label
            {
                Text = Translate("RANKING"),
                TranslationX = Width("9.75"),
                TranslationY = Width("17.75"),
                FontSize = FixedFontSizeValue(6)
            });

            leaderboardGrid.Children.Add(new Label
            {
                Text = Translate("LEADER\nBOARDS"),
                FontSize = FixedFontSizeValue(12),
                TranslationY = Width("21"),
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Gold
            });

            rootGrid.Children.Add(leaderboardGrid);

            Content = rootGrid;
        }

        private object FindResource(string key)
        {
            // Keys in this view's own resources are checked first; otherwise lookup falls back to
            // the application dictionary.
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static double Width(string parameter)
        {
            // The unboxing cast needs the extension to return a boxed double; any other type
            // throws InvalidCastException.
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static float FloatValue(string parameter)
        {
            return (float)((IMarkupExtension)new FloatExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static Thickness ThicknessValue(Thickness parameter)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double FontSizeValue(FontSizeType parameter)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static double FixedFontSizeValue(double parameter)
        {
            return (double)((IMarkupExtension)new FixedFontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static string Translate(string text)
        {
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue(null);
        }
    }
}
