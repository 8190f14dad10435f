/*
 * Builds the friends leaderboard popup in code as a seven-row grid whose row heights come from a
 * shared converter. The grid holds a translated title, a close icon, a title bar with a tappable
 * medal, a header row of medal and text columns, a templated item list, a divider line and a
 * loading spinner. Commands and data are bound by path against the auto-wired view model.
 * Resources are looked up locally first and then in the application.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.API.DTOs;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Extensions;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class FriendsLeaderboard : ContentView
    {
        /// <summary>
        /// The header grid and the list share this colour, so they read as one block.
        /// </summary>
        private static readonly Color ListBackgroundColor = new Color(0.15294118225574493, 0.16078431904315948, 0.3019607961177826, 1d);

        public FriendsLeaderboard()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The item template must be added to Resources before the list looks it up by key.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            VerticalOptions = LayoutOptions.Center;
            Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2d, 0d) });

            var leaderboardTemplate = new DataTemplate(CreateLeaderboardItem);
            Resources.Add("LeaderboardTemplate", leaderboardTemplate);

            var mainGrid = new Grid();
            mainGrid.Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2d, 0d, 1d, 0d) });

            var widthConverter = (IValueConverter)FindStaticResource("WidthConverter");
            AddRow(mainGrid, widthConverter, "15");
            AddRow(mainGrid, widthConverter, "10");
            AddRow(mainGrid, widthConverter, "10");
            AddRow(mainGrid, widthConverter, "10");
            AddRow(mainGrid, widthConverter, "101");
            AddRow(mainGrid, widthConverter, "1");
            AddRow(mainGrid, widthConverter, "15");

            var titleLabel = new Label();
            titleLabel.FontSize = 28d;
            titleLabel.Text = Provide<string>(new TranslationExtension { Text = "FRIENDS LEADERBOARD" });
            titleLabel.TextColor = new Color(0.686274528503418, 0.9803921580314636, 0.23137255012989044, 1d);
            titleLabel.FontFamily = (string)FindStaticResource("SemiBoldFont");
            titleLabel.VerticalTextAlignment = TextAlignment.Start;
            titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            mainGrid.Children.Add(titleLabel);

            var closeImage = new CachedImage();
            closeImage.Source = "close_icon";
            closeImage.VerticalOptions = LayoutOptions.Start;
            closeImage.HorizontalOptions = LayoutOptions.End;
            closeImage.WidthRequest = Provide<double>(new WidthExtension { Parameter = "7" });
            closeImage.HeightRequest = Provide<double>(new WidthExtension { Parameter = "7" });
            closeImage.TranslationY = Provide<double>(new WidthExtension { Parameter = "0.75" });
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "CloseTappedCommand");
            closeImage.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeImage);

            var titleBarGrid = new Grid();
            Grid.SetRow(titleBarGrid, 1);
            titleBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(85, GridUnitType.Star) });
            titleBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });

            var titleBarBackground = new CachedImage();
            Grid.SetColumnSpan(titleBarBackground, 2);
            titleBarBackground.Source = "popup_titlebar_bg";
            titleBarBackground.Aspect = Aspect.Fill;
            titleBarGrid.Children.Add(titleBarBackground);

            var medalImage = new CachedImage();
            medalImage.SetBinding(CachedImage.SourceProperty, "Model.UserMedalImage");
            medalImage.HorizontalOptions = LayoutOptions.Start;
            medalImage.WidthRequest = Provide<double>(new WidthExtension { Parameter = "20" });
            medalImage.HeightRequest = Provide<double>(new WidthExtension { Parameter = "20" });
            medalImage.TranslationY = Provide<double>(new WidthExtension { Parameter = "-1" });
            medalImage.TranslationX = Provide<double>(new WidthExtension { Parameter = "-6" });
            medalImage.Scale = 2d;
            var tiersTap = new TapGestureRecognizer();
            tiersTap.SetBinding(TapGestureRecognizer.CommandProperty, "TiersCommand");
            medalImage.GestureRecognizers.Add(tiersTap);
            titleBarGrid.Children.Add(medalImage);
            mainGrid.Children.Add(titleBarGrid);

            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 3);
            headerGrid.BackgroundColor = ListBackgroundColor;
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(39, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14, GridUnitType.Star) });

            AddMedalHeader(headerGrid, 1, "medal_gold");
            AddMedalHeader(headerGrid, 2, "medal_silver");
            AddMedalHeader(headerGrid, 3, "medal_bronze");
            AddTextHeader(headerGrid, 4, "GOALS_Uppercase");
            AddTextHeader(headerGrid, 5, "VIRTUAL GOALS");
            AddTextHeader(headerGrid, 6, "GPs");
            mainGrid.Children.Add(headerGrid);

            var leaderboardList = new CollectionView();
            Grid.SetRow(leaderboardList, 4);
            leaderboardList.SetBinding(ItemsView.ItemsSourceProperty, "Model.DivisionLeaderboardItems");
            leaderboardList.ItemTemplate = (DataTemplate)FindStaticResource("LeaderboardTemplate");
            leaderboardList.BackgroundColor = ListBackgroundColor;
            mainGrid.Children.Add(leaderboardList);

            var bottomLine = new BoxView();
            Grid.SetRow(bottomLine, 5);
            bottomLine.Background = new SolidColorBrush(Color.FromHex("#3182e4"));
            mainGrid.Children.Add(bottomLine);

            var loadingIndicator = new ActivityIndicator();
            loadingIndicator.Color = Color.White;
            Grid.SetRow(loadingIndicator, 1);
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "Model.IsLoading");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "Model.IsLoading");
            loadingIndicator.HeightRequest = Provide<double>(new WidthExtension { Parameter = "20" });
            loadingIndicator.VerticalOptions = LayoutOptions.Center;
            loadingIndicator.HorizontalOptions = LayoutOptions.Center;
            mainGrid.Children.Add(loadingIndicator);

            Content = mainGrid;
        }

        private static void AddRow(Grid grid, IValueConverter converter, string parameter)
        {
            var row = new RowDefinition();
            // Binds to the binding context itself, so the converter's parameter string decides
            // each row's height.
            row.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: converter, converterParameter: parameter));
            grid.RowDefinitions.Add(row);
        }

        private static void AddMedalHeader(Grid grid, int column, string source)
        {
            var image = new CachedImage();
            Grid.SetColumn(image, column);
            image.Source = source;
            image.Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(1.5) });
            grid.Children.Add(image);
        }

        private static void AddTextHeader(Grid grid, int column, string textKey)
        {
            var label = new Label();
            Grid.SetColumn(label, column);
            label.Text = Provide<string>(new TranslationExtension { Text = textKey });
            label.FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.XXSmall });
            label.HorizontalTextAlignment = TextAlignment.Center;
            label.VerticalTextAlignment = TextAlignment.Center;
            grid.Children.Add(label);
        }

        private static T Provide<T>(IMarkupExtension extension)
        {
            // Calls the extension with a null service provider and casts the result to T.
            return (T)extension.ProvideValue(null);
        }

        private object FindStaticResource(string key)
        {
            // Falls back to the application dictionary, whose indexer throws if the key is absent
            // there too.
            if (Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
