/*
 * Builds this view in code: a header image with bound title and countdown labels above a
 * horizontal list of bundles.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Converters;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles {

    public partial class CustomBundles : ContentView {

        /// <summary>
        /// FindResource checks this view's resources before the application's, so both converters
        /// must be added before any binding looks them up.
        /// </summary>
        private void InitializeComponent() {
            object FindResource(string key) {
                if (Resources.TryGetValue(key, out var value)) {
                    return value;
                }
                return Application.Current.Resources[key];
            }

            object Provide(IMarkupExtension extension) {
                return extension.ProvideValue(null);
            }

            Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(2D, 2D, 2D, 5D) });
            WidthRequest = (double)Provide(new WidthExtension { Parameter = "22" });
            Resources.Add("WeeklyBundleConverter", new WeeklyBundleConverter());
            Resources.Add("BundlePackNameConveter", new BundlePackNameConveter());

            var grid = new Grid {
                Padding = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(0D, 5D, 0D, 0D) }),
                RowSpacing = (double)Provide(new WidthExtension { Parameter = "1" })
            };

            var headerRow = new RowDefinition();
            headerRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: (IValueConverter)FindResource("WidthConverter"), converterParameter: "6"));
            grid.RowDefinitions.Add(headerRow);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(68, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });

            var headerImage = new CachedImage {
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("special_offers_header"),
                Aspect = Aspect.Fill
            };
            Grid.SetColumnSpan(headerImage, 3);
            grid.Children.Add(headerImage);

            var titleLabel = new Label {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.TextProperty, "Title");
            titleLabel.FontFamily = (string)FindResource("BoldFont");
            titleLabel.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.Medium });
            titleLabel.Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(4D, 0D, 0D, 0D) });
            grid.Children.Add(titleLabel);

            var timeLeftLabel = new Label {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(timeLeftLabel, 2);
            timeLeftLabel.SetBinding(Label.TextProperty, new Binding("TimeLeft", converter: (IValueConverter)FindResource("RemainingTimerConveter")));
            timeLeftLabel.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.Small });
            timeLeftLabel.FontFamily = (string)FindResource("SemiBoldFont");
            timeLeftLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DayLeft", converter: (IValueConverter)FindResource("IsStringEmptyReverseConverter")));
            grid.Children.Add(timeLeftLabel);

            collectionView = new CollectionView {
                StyleId = "collectionView",
                HorizontalOptions = LayoutOptions.Center
            };
            collectionView.SetBinding(ItemsView.ItemsSourceProperty, "Bundles");
            Grid.SetRow(collectionView, 1);
            Grid.SetColumnSpan(collectionView, 3);
            collectionView.HeightRequest = (double)Provide(new WidthExtension { Parameter = "72" });
            collectionView.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            collectionView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) {
                HorizontalItemSpacing = (double)Provide(new WidthExtension { Parameter = "2" })
            };
            collectionView.ItemTemplate = new DataTemplate(() => new WeeklyBundle());
            grid.Children.Add(collectionView);

            Content = grid;
        }
    }
}
