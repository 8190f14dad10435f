/*
 * Builds a leaderboard view in code, with a tappable header showing the user's position above
 * switchable division and friends lists, both bound to Model.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class JoinContestLeaderboard : ContentView
    {
        private void InitializeComponent()
        {
            var widthConverter = (IValueConverter)Application.Current.Resources["WidthConverter"];
            var positionTextConverter = (IValueConverter)Application.Current.Resources["PositionTextConverter"];
            var leaderboardHeightConverter = (IValueConverter)Application.Current.Resources["ContestLeaderboardHeightConverter"];
            var regularFont = (string)Application.Current.Resources["RegularFont"];
            var boldFont = (string)Application.Current.Resources["BoldFont"];

            VerticalOptions = LayoutOptions.Start;
            IsClippedToBounds = true;

            #region Leaderboard header
            leaderboardGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(87, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }
            };

            var headerRow = new RowDefinition();
            headerRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: widthConverter, converterParameter: "9"));
            leaderboardGrid.RowDefinitions.Add(headerRow);
            leaderboardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var footerRow = new RowDefinition();
            footerRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: widthConverter, converterParameter: "2"));
            leaderboardGrid.RowDefinitions.Add(footerRow);

            var headerBackground = new CachedImage
            {
                Source = "join_tab_header_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumnSpan(headerBackground, 4);
            leaderboardGrid.Children.Add(headerBackground);

            var gradientFrame = new Frame
            {
                Background = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0.5),
                    EndPoint = new Point(0, 1),
                    GradientStops =
                    {
                        new GradientStop(Color.FromHex("#304177"), 0f),
                        new GradientStop(Color.FromHex("#45345E"), 0.5f),
                        new GradientStop(Color.FromHex("#2F213B"), 1f)
                    }
                }
            };
            Grid.SetRow(gradientFrame, 1);
            Grid.SetColumnSpan(gradientFrame, 4);
            leaderboardGrid.Children.Add(gradientFrame);

            var bottomBackground = new CachedImage
            {
                Source = "playercardBG_Bottom",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(bottomBackground, 2);
            Grid.SetColumnSpan(bottomBackground, 4);
            leaderboardGrid.Children.Add(bottomBackground);

            var titleLabel = new Label
            {
                Text = ProvideMarkupValue<string>(new TranslationExtension { Text = "Leaderboard" }),
                HorizontalOptions = LayoutOptions.Start,
                FontSize = ProvideMarkupValue<double>(new FontSizeExtension { Parameter = FontSizeType.Medium }),
                FontFamily = regularFont,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Gray
            };
            Grid.SetColumn(titleLabel, 2);
            leaderboardGrid.Children.Add(titleLabel);

            var positionValueSpan = new Span { TextColor = Color.FromHex("#787586") };
            positionValueSpan.SetBinding(Span.TextProperty, "Model.Position");

            var positionLabel = new Label
            {
                FontSize = ProvideMarkupValue<double>(new FixedFontSizeExtension { Parameter = 15d }),
                FontFamily = regularFont,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span
                        {
                            Text = ProvideMarkupValue<string>(new TranslationExtension { Text = "Position" }),
                            TextColor = Color.FromHex("#514F5E")
                        },
                        positionValueSpan,
                        new Span { Text = " ", TextColor = Color.FromHex("#787586") }
                    }
                }
            };

            var positionSuffixLabel = new Label
            {
                TextTransform = TextTransform.Lowercase,
                FontSize = ProvideMarkupValue<double>(new FontSizeExtension { Parameter = FontSizeType.Medium }),
                VerticalTextAlignment = TextAlignment.End,
                FontFamily = regularFont,
                TextColor = Color.FromHex("#787586")
            };
            positionSuffixLabel.SetBinding(Label.TextProperty, new Binding("Model.Position", converter: positionTextConverter));

            var positionStack = new StackLayout
            {
                Spacing = 0d,
                TranslationX = ProvideMarkupValue<double>(new WidthExtension { Parameter = "-11" }),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(positionStack, 2);
            positionStack.Children.Add(positionLabel);
            positionStack.Children.Add(positionSuffixLabel);
            leaderboardGrid.Children.Add(positionStack);

            leaderboardArrow = new CachedImage
            {
                Source = "down_arrow",
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "4" })
            };
            Grid.SetColumn(leaderboardArrow, 2);
            leaderboardGrid.Children.Add(leaderboardArrow);

            var headerTapArea = new Grid();
            Grid.SetColumnSpan(headerTapArea, 4);
            var headerTap = new TapGestureRecognizer();
            headerTap.Tapped += TapGestureRecognizer_Tapped_2;
            headerTapArea.GestureRecognizers.Add(headerTap);
            leaderboardGrid.Children.Add(headerTapArea);
            #endregion

            #region Leaderboard list
            leaderboardList = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            Grid.SetRow(leaderboardList, 1);
            Grid.SetColumnSpan(leaderboardList, 4);

            tabGrid = new Grid
            {
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "18" }),
                VerticalOptions = LayoutOptions.Start
            };
            tabGrid.SetBinding(VisualElement.IsVisibleProperty, "Model.FriendsLeaderboardIsVisble");

            tabGrid.Children.Add(new CachedImage
            {
                Aspect = Aspect.Fill,
                Source = "join_contests_tabbar_bg.jpg"
            });

            selectedTab1 = new Grid();
            divisonActiveTab = new CachedImage
            {
                Aspect = Aspect.Fill,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "47" }),
                HorizontalOptions = LayoutOptions.Start,
                Source = "division_active_tab",
                Margin = ProvideMarkupValue<Thickness>(new ThicknessExtension { Parameter = new Thickness(2d, 3d, 0d, 3d) }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "9" }),
                VerticalOptions = LayoutOptions.Center
            };
            selectedTab1.Children.Add(divisonActiveTab);
            divisionDeActiveTab = new CachedImage
            {
                Aspect = Aspect.Fill,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "47" }),
                Opacity = 0d,
                HorizontalOptions = LayoutOptions.Start,
                Source = "division_deactive_tab",
                Margin = ProvideMarkupValue<Thickness>(new ThicknessExtension { Parameter = new Thickness(2d, 3d, 0d, 3d) }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "9" }),
                VerticalOptions = LayoutOptions.Center
            };
            selectedTab1.Children.Add(divisionDeActiveTab);
            tabGrid.Children.Add(selectedTab1);

            selectedTab2 = new Grid();
            friendsActiveTab = new CachedImage
            {
                Aspect = Aspect.Fill,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "47" }),
                Opacity = 0d,
                HorizontalOptions = LayoutOptions.End,
                Source = "friends_active_tab",
                Margin = ProvideMarkupValue<Thickness>(new ThicknessExtension { Parameter = new Thickness(0d, 0d, 2d, 0d) }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "9" }),
                VerticalOptions = LayoutOptions.Center
            };
            selectedTab2.Children.Add(friendsActiveTab);
            friendsDeActiveTab = new CachedImage
            {
                Aspect = Aspect.Fill,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "47" }),
                HorizontalOptions = LayoutOptions.End,
                Source = "top3_leaderboard_bg_deactive",
                Margin = ProvideMarkupValue<Thickness>(new ThicknessExtension { Parameter = new Thickness(0d, 0d, 2d, 0d) }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "9" }),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.5
            };
            selectedTab2.Children.Add(friendsDeActiveTab);
            tabGrid.Children.Add(selectedTab2);

            contestLabel = new Label
            {
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "49" }),
                FontSize = ProvideMarkupValue<double>(new FixedFontSizeExtension { Parameter = 14d }),
                HorizontalOptions = LayoutOptions.Start,
                TextColor = Color.FromHex("#AFFA3B"),
                Text = ProvideMarkupValue<string>(new TranslationExtension { Text = "Division" }),
                TextTransform = TextTransform.Uppercase,
                FontFamily = boldFont,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            var contestTap = new TapGestureRecognizer();
            contestTap.Tapped += ContestLeaderboard_Tapped;
            contestLabel.GestureRecognizers.Add(contestTap);
            tabGrid.Children.Add(contestLabel);

            var friendsTabLayout = new FlexLayout
            {
                HorizontalOptions = LayoutOptions.End,
                Direction = FlexDirection.Row,
                JustifyContent = FlexJustify.Center,
                AlignItems = FlexAlignItems.Center,
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "47" })
            };
            var friendsTap = new TapGestureRecognizer();
            friendsTap.Tapped += FriendsLeaderboard_Tapped;
            friendsTabLayout.GestureRecognizers.Add(friendsTap);

            friendsLabel = new Label
            {
                Text = ProvideMarkupValue<string>(new TranslationExtension { Text = "FRIENDS" }),
                TextColor = Color.FromHex("#1E2046"),
                FontSize = ProvideMarkupValue<double>(new FixedFontSizeExtension { Parameter = 14d }),
                FontFamily = boldFont,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Margin = ProvideMarkupValue<Thickness>(new ThicknessExtension { Parameter = new Thickness(0d, 0d, 2d, 0d) })
            };
            friendsTabLayout.Children.Add(friendsLabel);

            var friendsIconGrid = new Grid();
            friends_icon_inactive = new CachedImage
            {
                Source = "friends_icon",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TranslationY = ProvideMarkupValue<double>(new WidthExtension { Parameter = "0.25" }),
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "4" }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "4" })
            };
            friendsIconGrid.Children.Add(friends_icon_inactive);
            friends_icon_active = new CachedImage
            {
                Source = "friends_icon_active",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TranslationY = ProvideMarkupValue<double>(new WidthExtension { Parameter = "0.25" }),
                WidthRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "4" }),
                HeightRequest = ProvideMarkupValue<double>(new WidthExtension { Parameter = "4" }),
                Opacity = 0d
            };
            friendsIconGrid.Children.Add(friends_icon_active);
            friendsTabLayout.Children.Add(friendsIconGrid);
            tabGrid.Children.Add(friendsTabLayout);

            leaderboardList.Children.Add(tabGrid);

            contestLeaderboardList = new CollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemTemplate = new DataTemplate(new ContestLeaderboardItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(contestLeaderboardList, 1);
            contestLeaderboardList.SetBinding(ItemsView.ItemsSourceProperty, "Model.LeaderBoardList");
            contestLeaderboardList.SetBinding(VisualElement.HeightRequestProperty, new Binding("Model.LeaderBoardList", converter: leaderboardHeightConverter));
            leaderboardList.Children.Add(contestLeaderboardList);

            friendsLeaderboardList = new CollectionView
            {
                TranslationX = ProvideMarkupValue<double>(new WidthExtension { Parameter = "96" }),
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                ItemTemplate = new DataTemplate(new FriendsLeaderboardItemTemplate { root = this }.LoadDataTemplate)
            };
            Grid.SetRow(friendsLeaderboardList, 1);
            friendsLeaderboardList.SetBinding(ItemsView.ItemsSourceProperty, "Model.FriendLeaderBoardList");
            friendsLeaderboardList.SetBinding(VisualElement.HeightRequestProperty, new Binding("Model.FriendLeaderBoardList", converter: leaderboardHeightConverter));
            leaderboardList.Children.Add(friendsLeaderboardList);

            leaderboardGrid.Children.Add(leaderboardList);
            #endregion

            Content = leaderboardGrid;
        }

        private static T ProvideMarkupValue<T>(IMarkupExtension extension)
        {
            // Passes a null service provider, so every extension used here must work without one.
            return (T)extension.ProvideValue(null);
        }
    }
}
