/*
 * Builds one row of the friends leaderboard in code: a grid with ten star-sized columns whose
 * children bind to properties of whatever BindingContext the row gets, such as IsCurrentUser,
 * RankMovement, UserRank, UserImage, UserName, the medal and goal counts, UserGPs and
 * TappedCommand. Sizes, margins, radii and font sizes come from the project's markup extensions,
 * called directly through ProvideValue with a null service provider. Resources are looked up first
 * in this view's dictionary and then in the application's. Key children are registered by name in
 * a NameScope attached to the grid.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class FriendsLeaderboard : ContentView
    {
        /// <summary>
        /// Each call builds a new, unparented tree. Every binding uses a relative path, so the row
        /// shows nothing until a BindingContext reaches it.
        /// </summary>
        private View CreateLeaderboardItem()
        {
            var grid = new Grid
            {
                HeightRequest = Width("11")
            };
            // The star weights total 98 (9+3+10+17+9×5+14), so column 0 gets 9/98 of the row width
            // and the name column gets 17/98. Rank uses columns 0–1, the avatar column 2, the name
            // column 3, the five counts columns 4–8 and the points column 9.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(17, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });

            // Each background comes as a pair. One image binds IsCurrentUser through
            // InverseBoolConverter and the other binds it directly, so the current user's row
            // switches between the plain art and the blue art.
            var rankBackground = new CachedImage
            {
                Source = "leaderboard_item_rank_bg",
                Aspect = Aspect.Fill
            };
            // Spanning columns 0 and 1 gives the rank art 12/98 of the width.
            Grid.SetColumnSpan(rankBackground, 2);
            rankBackground.SetBinding(IsVisibleProperty, new Binding("IsCurrentUser", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            // Children added later draw above earlier ones. This order puts the backgrounds under
            // the content that follows.
            grid.Children.Add(rankBackground);

            var rankCurrentUserBackground = new CachedImage
            {
                Source = "leaderboard_item_rank_blue_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumnSpan(rankCurrentUserBackground, 2);
            rankCurrentUserBackground.SetBinding(IsVisibleProperty, "IsCurrentUser");
            grid.Children.Add(rankCurrentUserBackground);

            // No column is set, so the rank layout sits in column 0 only. The wide item background
            // starting at column 1 does not cover it.
            var rankLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = new Thickness(1, 0, 0, 0) }).ProvideValue(null),
                Spacing = Width("0.5")
            };

            var rankMovementImage = new SvgCachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = Width("2.5"),
                HeightRequest = Width("2.5"),
                TranslationY = Width("0.1")
            };
            // SvgCachedImage derives from CachedImage, so binding CachedImage.SourceProperty sets
            // the arrow's source from RankMovement.
            rankMovementImage.SetBinding(CachedImage.SourceProperty, "RankMovement");
            rankLayout.Children.Add(rankMovementImage);

            var labelUserRank = new Label
            {
                FontFamily = (string)FindResource("SemiBoldFont"),
                FontSize = FontSize(FontSizeType.XSmall),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            labelUserRank.SetBinding(Label.TextProperty, "UserRank");
            rankLayout.Children.Add(labelUserRank);
            grid.Children.Add(rankLayout);

            var itemBackground = new CachedImage
            {
                Source = "leaderboard_item_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumn(itemBackground, 1);
            Grid.SetColumnSpan(itemBackground, 9);
            itemBackground.SetBinding(IsVisibleProperty, new Binding("IsCurrentUser", converter: (IValueConverter)FindResource("InverseBoolConverter")));
            grid.Children.Add(itemBackground);

            var itemCurrentUserBackground = new CachedImage
            {
                Source = "leaderboard_item_blue_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumn(itemCurrentUserBackground, 1);
            Grid.SetColumnSpan(itemCurrentUserBackground, 9);
            itemCurrentUserBackground.SetBinding(IsVisibleProperty, "IsCurrentUser");
            grid.Children.Add(itemCurrentUserBackground);

            // The frame clips its content. Its 7-unit square holds a 6-unit image that
            // CircleTransformation also crops to a circle.
            var imageFrame = new Frame
            {
                WidthRequest = Width("7"),
                HeightRequest = Width("7"),
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderColor = Color.FromHex("#444F66"),
                CornerRadius = (float)((IMarkupExtension)new FloatExtension { Parameter = "15" }).ProvideValue(null)
            };
            Grid.SetColumn(imageFrame, 2);

            var imageUser = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = Width("6"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            imageUser.SetBinding(CachedImage.SourceProperty, "UserImage");
            imageUser.Transformations.Add(new CircleTransformation());
            imageFrame.Content = imageUser;
            grid.Children.Add(imageFrame);

            var labelUserName = new Label
            {
                FontFamily = (string)FindResource("SemiBoldFont"),
                FontSize = FontSize(FontSizeType.XSmall),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            labelUserName.SetBinding(Label.TextProperty, "UserName");
            Grid.SetColumn(labelUserName, 3);
            grid.Children.Add(labelUserName);

            // This empty grid is added after the avatar frame and the name label and spans columns
            // 2–3, so it lies on top of both and takes taps anywhere over them. If it were added
            // before them, they would sit above it.
            var tapArea = new Grid();
            Grid.SetColumn(tapArea, 2);
            Grid.SetColumnSpan(tapArea, 2);
            var tapGesture = new TapGestureRecognizer();
            // The tap invokes the TappedCommand of the row's BindingContext.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "TappedCommand");
            tapArea.GestureRecognizers.Add(tapGesture);
            grid.Children.Add(tapArea);

            // The five count columns share one label builder and differ only in binding path and
            // column.
            grid.Children.Add(CreateValueLabel("GoldMedals", 4));
            grid.Children.Add(CreateValueLabel("SilverMedals", 5));
            grid.Children.Add(CreateValueLabel("BronzeMedals", 6));
            grid.Children.Add(CreateValueLabel("Goals", 7));
            grid.Children.Add(CreateValueLabel("VirtualGoals", 8));

            var pointsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = Width("1"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(pointsLayout, 9);

            var labelUserGPs = new Label
            {
                FontFamily = (string)FindResource("SemiBoldFont"),
                FontSize = FontSize(FontSizeType.XSmall),
                TextColor = Color.FromHex("#AFFA3B"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            labelUserGPs.SetBinding(Label.TextProperty, "UserGPs");
            pointsLayout.Children.Add(labelUserGPs);
            grid.Children.Add(pointsLayout);

            // Each row gets its own scope, so many rows can register the same names without
            // clashing. FindByName on a row's grid then resolves these four elements.
            var names = new NameScope();
            NameScope.SetNameScope(grid, names);
            RegisterName(names, "labelUserRank", labelUserRank);
            RegisterName(names, "imageUser", imageUser);
            RegisterName(names, "labelUserName", labelUserName);
            RegisterName(names, "labelUserGPs", labelUserGPs);

            return grid;
        }

        /// <summary>
        /// Sets only the size and centring. FontFamily and TextColor are left to defaults or
        /// styles, unlike the other labels here.
        /// </summary>
        private static Label CreateValueLabel(string path, int column)
        {
            var label = new Label
            {
                FontSize = FontSize(FontSizeType.XSmall),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// Registers the element under the name. It also uses the name as StyleId, but only when no
        /// StyleId was already set, so an existing StyleId is kept.
        /// </summary>
        private static void RegisterName(INameScope names, string name, Element element)
        {
            names.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        /// <summary>
        /// Checks the view's own Resources first. It falls back to the application's dictionary
        /// through the indexer, so a key found in neither dictionary fails at that second lookup
        /// instead of returning null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Runs WidthExtension with no service provider. The cast requires ProvideValue to return a
        /// boxed double; any other type throws an InvalidCastException.
        /// </summary>
        private static double Width(string parameter)
        {
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        /// <summary>
        /// Follows the same pattern as Width, but with FontSizeExtension and a FontSizeType value
        /// such as XSmall.
        /// </summary>
        private static double FontSize(FontSizeType parameter)
        {
            return (double)((IMarkupExtension)new FontSizeExtension { Parameter = parameter }).ProvideValue(null);
        }
    }
}
