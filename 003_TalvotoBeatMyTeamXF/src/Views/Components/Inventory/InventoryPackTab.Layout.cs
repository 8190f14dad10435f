/*
 * Builds the pack tab in code: background, header with bound Detail text, separator, and a
 * four-column grid bound to Packs.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AndroidListView = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ListView;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPackTab : Grid
    {
        private void InitializeComponent()
        {
            RowSpacing = 0;

            var background = new CachedImage();
            Grid.SetRowSpan(background, 4);
            background.HeightRequest = (double)Provide(new WidthExtension { Parameter = "40" });
            background.VerticalOptions = LayoutOptions.Start;
            background.Source = "join_contests_tabbar_bg.jpg";
            background.Aspect = Aspect.AspectFill;
            Children.Add(background);

            var header = new Grid();
            Grid.SetRow(header, 1);
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            header.Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(4, 0) });

            var headerRight = new CachedImage();
            Grid.SetRow(headerRight, 1);
            Grid.SetColumn(headerRight, 2);
            Grid.SetColumnSpan(headerRight, 2);
            headerRight.Source = "inventory_header_right_bg";
            headerRight.Aspect = Aspect.Fill;
            header.Children.Add(headerRight);

            var headerLeft = new CachedImage();
            Grid.SetRow(headerLeft, 1);
            Grid.SetColumnSpan(headerLeft, 2);
            headerLeft.Source = "inventory_header_left_bg";
            headerLeft.Aspect = Aspect.Fill;
            header.Children.Add(headerLeft);

            var titleLabel = new Label();
            Grid.SetColumnSpan(titleLabel, 5);
            titleLabel.VerticalOptions = LayoutOptions.Center;
            titleLabel.HorizontalOptions = LayoutOptions.Start;
            titleLabel.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.XLarge });
            titleLabel.Text = (string)Provide(new TranslationExtension { Text = "PACK COLLECTION" });
            header.Children.Add(titleLabel);

            var detailLabel = new Label();
            Grid.SetRow(detailLabel, 1);
            Grid.SetColumn(detailLabel, 3);
            detailLabel.SetBinding(Label.TextProperty, "Detail");
            detailLabel.VerticalOptions = LayoutOptions.Center;
            detailLabel.FontFamily = (string)Application.Current.Resources["MediumFont"];
            detailLabel.TextColor = Color.FromHex("#AFFA3B");
            detailLabel.FontSize = (double)Provide(new FontSizeExtension { Parameter = FontSizeType.Small });
            detailLabel.HorizontalOptions = LayoutOptions.Start;
            header.Children.Add(detailLabel);

            var availableLabel = new Label();
            Grid.SetRow(availableLabel, 1);
            Grid.SetColumn(availableLabel, 1);
            availableLabel.Text = (string)Provide(new TranslationExtension { Text = "Available_Lowercase" });
            availableLabel.HorizontalTextAlignment = TextAlignment.Center;
            availableLabel.FontFamily = (string)Application.Current.Resources["MediumFont"];
            availableLabel.TextColor = Color.FromHex("#C4B3E9");
            availableLabel.FontSize = (double)Provide(new FixedFontSizeExtension { Parameter = 13d });
            availableLabel.VerticalOptions = LayoutOptions.Center;
            availableLabel.HorizontalOptions = LayoutOptions.Start;
            header.Children.Add(availableLabel);

            Children.Add(header);

            var separator = new CachedImage();
            Grid.SetRow(separator, 3);
            separator.HeightRequest = (double)Provide(new WidthExtension { Parameter = "2" });
            separator.VerticalOptions = LayoutOptions.Start;
            separator.Source = "separator_bg";
            separator.Aspect = Aspect.Fill;
            Children.Add(separator);

            var packsView = new CollectionView();
            Grid.SetRow(packsView, 4);
            packsView.SetBinding(ItemsView.ItemsSourceProperty, "Packs");
            packsView.SetValue(AndroidListView.IsFastScrollEnabledProperty, true);
            packsView.Margin = (Thickness)Provide(new ThicknessExtension { Parameter = new Thickness(2, 2, 2, 0) });
            packsView.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 4 };
            packsView.ItemTemplate = new DataTemplate(LoadDataTemplate);
            Children.Add(packsView);
        }

        /// <summary>
        /// Resolves a markup extension outside XAML by calling ProvideValue with a null service
        /// provider.
        /// </summary>
        private static object Provide(IMarkupExtension extension)
        {
            return extension.ProvideValue(null);
        }
    }
}
