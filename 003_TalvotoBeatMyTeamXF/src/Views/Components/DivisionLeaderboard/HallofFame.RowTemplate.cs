/*
 * Builds, in code, the row view for a leaderboard list: a ten-column star-sized grid whose
 * children bind to properties of each item's binding context (rank, image, name, medal and goal
 * counts, GPs and a tap command). CreateItemTemplate wraps CreateItemView in a DataTemplate, so
 * each row gets its own freshly built grid. Sizes and font sizes come from markup extensions
 * evaluated directly through ProvideValue. Converter and font resources are looked up first on
 * this view's Resources, then on the application's. Paired background images both bind
 * IsCurrentUser, one directly and one through InverseBoolConverter, to switch the row's look for
 * the current user.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.DivisionLeaderboard
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class HallofFame : ContentView
    {
        /// <summary>
        /// Loads the XAML half of this partial class.
        /// </summary>
        public HallofFame()
        {
            InitializeComponent ();
        }

        /// <summary>
        /// The factory delegate runs CreateItemView once per realized row, so resource lookups and
        /// extension evaluation happen for every row, not once.
        /// </summary>
        private DataTemplate CreateItemTemplate ()
        {
            return new DataTemplate (CreateItemView);
        }

        private object CreateItemView ()
        {
            // Row height, frame size and corner radius all come from extensions fed a string
            // parameter, so they follow whatever those extensions compute rather than fixed units.
            var grid = new Grid
            {
                HeightRequest = ProvideValue<double> (new WidthExtension { Parameter = "11" })
            };
            // Weights sum to 98 (9+3+10+17+9×5+14), so on a 392-unit-wide row the name column gets
            // 68 and each 9-star column 36. The column indices used below (0 to 9) must stay in
            // step with this list.
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (10, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (17, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (14, GridUnitType.Star) });

            // Hard casts throw if a resource has another type; a key missing in both dictionaries
            // fails at the application dictionary's indexer.
            var inverseBoolConverter = (IValueConverter)FindResource ("InverseBoolConverter");
            var semiBoldFont = (string)FindResource ("SemiBoldFont");

            var rankBackground = new CachedImage
            {
                Source = "leaderboard_item_rank_bg",
                Aspect = Aspect.Fill
            };
            // With no column set, this starts at column 0 and overlaps column 1, where the item
            // background starts; since later children draw on top, the add order decides which
            // image shows there.
            Grid.SetColumnSpan (rankBackground, 2);
            rankBackground.SetBinding (IsVisibleProperty, new Binding ("IsCurrentUser", converter: inverseBoolConverter));
            grid.Children.Add (rankBackground);

            var rankCurrentUserBackground = new CachedImage
            {
                Source = "leaderboard_item_rank_blue_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumnSpan (rankCurrentUserBackground, 2);
            // Same span and column as the image above, with the opposite visibility binding.
            rankCurrentUserBackground.SetBinding (IsVisibleProperty, new Binding ("IsCurrentUser"));
            grid.Children.Add (rankCurrentUserBackground);

            // No column is set, so the rank sits in column 0 only, over the rank backgrounds.
            var labelUserRank = new Label
            {
                StyleId = "labelUserRank",
                Margin = ProvideValue<Thickness> (new ThicknessExtension { Parameter = new Thickness (1, 0, 0, 0) }),
                FontFamily = semiBoldFont,
                FontSize = ProvideValue<double> (new FontSizeExtension { Parameter = FontSizeType.XSmall }),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            labelUserRank.SetBinding (Label.TextProperty, new Binding ("UserRank"));
            grid.Children.Add (labelUserRank);

            var itemBackground = new CachedImage
            {
                Source = "leaderboard_item_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumn (itemBackground, 1);
            Grid.SetColumnSpan (itemBackground, 9);
            itemBackground.SetBinding (IsVisibleProperty, new Binding ("IsCurrentUser", converter: inverseBoolConverter));
            grid.Children.Add (itemBackground);

            var itemCurrentUserBackground = new CachedImage
            {
                Source = "leaderboard_item_blue_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetColumn (itemCurrentUserBackground, 1);
            Grid.SetColumnSpan (itemCurrentUserBackground, 9);
            itemCurrentUserBackground.SetBinding (IsVisibleProperty, new Binding ("IsCurrentUser"));
            grid.Children.Add (itemCurrentUserBackground);

            // The frame clips the user image to its rounded bounds; its corner radius uses the
            // same parameter as its width and height.
            var imageFrame = new Frame
            {
                IsEnabled = false,
                WidthRequest = ProvideValue<double> (new WidthExtension { Parameter = "7" }),
                HeightRequest = ProvideValue<double> (new WidthExtension { Parameter = "7" }),
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                BorderColor = Color.FromHex ("#444F66"),
                CornerRadius = ProvideValue<float> (new FloatExtension { Parameter = "7" })
            };
            Grid.SetColumn (imageFrame, 2);

            // The image requests a smaller width than the frame around it, leaving a border inside
            // the clip.
            var imageUser = new CachedImage
            {
                StyleId = "imageUser",
                Aspect = Aspect.AspectFit,
                WidthRequest = ProvideValue<double> (new WidthExtension { Parameter = "6" }),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            imageUser.SetBinding (CachedImage.SourceProperty, new Binding ("UserImage"));
            imageFrame.Content = imageUser;
            grid.Children.Add (imageFrame);

            // Long names are cut at the end instead of wrapping, keeping the row at its fixed
            // height.
            var labelUserName = new Label
            {
                StyleId = "labelUserName",
                FontFamily = semiBoldFont,
                FontSize = ProvideValue<double> (new FontSizeExtension { Parameter = FontSizeType.XSmall }),
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            labelUserName.SetBinding (Label.TextProperty, new Binding ("UserName"));
            Grid.SetColumn (labelUserName, 3);
            grid.Children.Add (labelUserName);

            // Columns 4 to 8 hold plain count labels; unlike the other labels, they set no font
            // family or text colour.
            grid.Children.Add (CreateStatLabel ("GoldMedals", 4));
            grid.Children.Add (CreateStatLabel ("SilverMedals", 5));
            grid.Children.Add (CreateStatLabel ("BronzeMedals", 6));
            grid.Children.Add (CreateStatLabel ("Goals", 7));
            grid.Children.Add (CreateStatLabel ("VirtualGoals", 8));

            var labelUserGPs = new Label
            {
                StyleId = "labelUserGPs",
                FontFamily = semiBoldFont,
                FontSize = ProvideValue<double> (new FontSizeExtension { Parameter = FontSizeType.XSmall }),
                TextColor = Color.FromHex ("#AFFA3B"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn (labelUserGPs, 9);
            labelUserGPs.SetBinding (Label.TextProperty, new Binding ("UserGPs"));
            grid.Children.Add (labelUserGPs);

            // Added last and spanning all ten columns, this empty grid lies on top of every other
            // child, so it receives taps anywhere on the row and fires the item's TappedCommand;
            // adding it earlier would let later children sit above it.
            var tapArea = new Grid ();
            Grid.SetColumnSpan (tapArea, 10);
            var tapGesture = new TapGestureRecognizer ();
            tapGesture.SetBinding (TapGestureRecognizer.CommandProperty, new Binding ("TappedCommand"));
            tapArea.GestureRecognizers.Add (tapGesture);
            grid.Children.Add (tapArea);

            return grid;
        }

        /// <summary>
        /// Static because it only builds a label bound to the given path in the given column.
        /// </summary>
        private static Label CreateStatLabel (string path, int column)
        {
            var label = new Label
            {
                FontSize = ProvideValue<double> (new FontSizeExtension { Parameter = FontSizeType.XSmall }),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn (label, column);
            label.SetBinding (Label.TextProperty, new Binding (path));
            return label;
        }

        /// <summary>
        /// Prefers this view's own dictionary (checked for null first) and falls back to the
        /// application dictionary, so a local resource with the same key overrides the app-wide
        /// one.
        /// </summary>
        private object FindResource (string key)
        {
            if (Resources != null && Resources.TryGetValue (key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Passes no service provider, so only extensions that ignore it work here. For value types
        /// the cast is an unboxing, which throws unless T is exactly the boxed type the extension
        /// returns; a boxed double cannot be read as float.
        /// </summary>
        private static T ProvideValue<T> (IMarkupExtension extension)
        {
            return (T)extension.ProvideValue (null);
        }
    }
}
