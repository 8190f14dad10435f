/*
 * Builds the person inventory tab in code: a four-column card grid with a hidden selected-person
 * panel above it, a header with found count and sort controls, a search row with an upgrade-all
 * button, a rarity filter strip and a loading overlay. Bindings use paths on the inherited
 * BindingContext, and taps reach commands through CommandTap.
 */
using Talvoto.BeatMyTeam.XF;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using AiForms.Layouts;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Behaviors;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPersonTab : Grid
    {
        private void InitializeComponent()
        {
            RowSpacing = 0;
            Resources.Add("InventoryPersonBindingModel", new InventoryPersonBindingModel());
            GestureRecognizers.Add(CommandTap("ClearSelectedCommand"));

            // Person cards
            carousel = new CollectionView
            {
                ItemsUpdatingScrollMode = ItemsUpdatingScrollMode.KeepScrollOffset,
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2, 2, 2, 0) }),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical) { Span = 4 },
                Footer = new StackLayout { HeightRequest = Provide<double>(new HeightExtension { Parameter = 25d }) }
            };
            SetRow(carousel, 4);
            carousel.Scrolled += CollectionView_Scrolled;
            carousel.SetValue(Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ListView.IsFastScrollEnabledProperty, true);
            Children.Add(carousel);

            InventoryPersonSelected = new InventoryPersonSelected
            {
                Opacity = 0,
                IsEnabled = false
            };
            SetRow(InventoryPersonSelected, 4);
            Children.Add(InventoryPersonSelected);

            var tabBarBackground = new CachedImage
            {
                HeightRequest = ProvideWidth("40"),
                VerticalOptions = LayoutOptions.Start,
                Source = "join_contests_tabbar_bg.jpg",
                Aspect = Aspect.AspectFill
            };
            SetRowSpan(tabBarBackground, 4);
            Children.Add(tabBarBackground);

            // Header
            var header = new Grid
            {
                RowDefinitions = ParseRows("*,*"),
                ColumnDefinitions = ParseColumns("3*,28*,1*,30*,38*"),
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(4, 0) })
            };
            SetRow(header, 1);
            header.GestureRecognizers.Add(CommandTap("ClearSelectedCommand"));

            var headerRightBackground = new CachedImage
            {
                Source = "inventory_header_right_bg",
                Aspect = Aspect.Fill
            };
            SetRow(headerRightBackground, 1);
            SetColumn(headerRightBackground, 2);
            SetColumnSpan(headerRightBackground, 2);
            header.Children.Add(headerRightBackground);

            var headerLeftBackground = new CachedImage
            {
                Source = "inventory_header_left_bg",
                Aspect = Aspect.Fill
            };
            SetRow(headerLeftBackground, 1);
            SetColumnSpan(headerLeftBackground, 2);
            header.Children.Add(headerLeftBackground);

            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.XLarge }),
                Text = Translate("PERSON COLLECTION")
            };
            SetColumnSpan(titleLabel, 5);
            header.Children.Add(titleLabel);

            var detailLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = StaticResource<string>("MediumFont"),
                TextColor = Color.FromRgb(151, 255, 0),
                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Medium })
            };
            SetRow(detailLabel, 1);
            SetColumn(detailLabel, 3);
            detailLabel.SetBinding(Label.TextProperty, "Detail");
            header.Children.Add(detailLabel);

            var foundLabel = new Label
            {
                Text = Translate("Found"),
                FontFamily = StaticResource<string>("MediumFont"),
                TextColor = Color.FromRgb(196, 179, 233),
                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Large }),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            SetRow(foundLabel, 1);
            SetColumn(foundLabel, 1);
            header.Children.Add(foundLabel);

            // Sorting
            var sortGrid = new Grid
            {
                ColumnDefinitions = ParseColumns("68*,32*"),
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = ProvideWidth("35")
            };
            SetRow(sortGrid, 1);
            SetColumn(sortGrid, 4);

            var sortButtonBackground = new CachedImage
            {
                Source = "rarity_button.png",
                Aspect = Aspect.Fill
            };
            SetColumnSpan(sortButtonBackground, 2);
            sortGrid.Children.Add(sortButtonBackground);

            orderImage = new CachedImage
            {
                Source = "rarity_funnel.png",
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = ProvideWidth("4"),
                WidthRequest = ProvideWidth("5")
            };
            orderImage.SetBinding(Element.AutomationIdProperty, new Binding("SortByOrder", converter: StaticResource<IValueConverter>("SortByOrderConverter"), converterParameter: orderImage));
            SetColumn(orderImage, 1);
            sortGrid.Children.Add(orderImage);

            var sortByLabel = new Label
            {
                TextTransform = TextTransform.Uppercase,
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 13d }),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TranslationY = ProvideWidth("-0.25")
            };
            SetColumn(sortByLabel, 0);
            sortByLabel.SetBinding(Label.TextProperty, new Binding("SortBy", converter: StaticResource<IValueConverter>("SortByTextConverter")));
            sortGrid.Children.Add(sortByLabel);

            var sortByArea = new Grid();
            SetColumn(sortByArea, 0);
            sortByArea.GestureRecognizers.Add(CommandTap("SortByCommand"));
            sortGrid.Children.Add(sortByArea);

            var sortByOrderArea = new Grid();
            SetColumn(sortByOrderArea, 1);
            sortByOrderArea.GestureRecognizers.Add(CommandTap("SortByOrderCommand"));
            sortGrid.Children.Add(sortByOrderArea);

            header.Children.Add(sortGrid);
            Children.Add(header);

            // Search and upgrade all
            var searchRow = new Grid
            {
                ColumnDefinitions = ParseColumns("12*,83*")
            };
            SetRow(searchRow, 3);

            var searchRowBackground = new CachedImage
            {
                Source = "search_bar_bg",
                Aspect = Aspect.Fill
            };
            SetColumnSpan(searchRowBackground, 2);
            searchRow.Children.Add(searchRowBackground);

            var searchStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            SetColumn(searchStack, 1);

            var searchContainer = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var searchBackground = new CachedImage
            {
                Source = "search_bg",
                Aspect = Aspect.Fill,
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(0, 1, 2, 1) })
            };
            searchContainer.Children.Add(searchBackground);

            var searchClip = new Grid
            {
                IsClippedToBounds = true
            };

            var searchBar = new SearchBar
            {
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(3, 0, 0, 0) }),
                VerticalOptions = LayoutOptions.Center,
                TranslationX = ProvideWidth("-13.5"),
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                Placeholder = Translate("Type person Name"),
                FontSize = Provide<double>(new FontSizeExtension { Parameter = FontSizeType.Small }),
                PlaceholderColor = Color.White
            };
            searchBar.SetBinding(SearchBar.TextProperty, "EntrySearchPlayer", BindingMode.TwoWay);
            searchBar.SetBinding(SearchBar.SearchCommandProperty, "SearchPersonEntryChangedCommand");
            var searchAsYouType = new SearchAsYouTypeBehavior();
            searchAsYouType.SetBinding(SearchAsYouTypeBehavior.SearchCommandProperty, "SearchPersonEntryChangedCommand");
            searchBar.Behaviors.Add(searchAsYouType);

            searchClip.Children.Add(searchBar);
            searchContainer.Children.Add(searchClip);
            searchStack.Children.Add(searchContainer);

            var upgradeAllButton = new CustomMrGrid
            {
                WidthRequest = ProvideWidth("35"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(0, 0, 2, 0) })
            };
            upgradeAllButton.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            upgradeAllButton.SetBinding(IsVisibleProperty, "UpgradeAllVisible");
            upgradeAllButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "NavigateUpgradeAllCommand");

            upgradeAllButton.Children.Add(new CachedImage
            {
                Source = "form_button_blue_bg",
                Aspect = Aspect.Fill
            });

            var upgradeAllContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Spacing = 0,
                Padding = Provide<Thickness>(new ThicknessExtension { Parameter = new Thickness(2, 1) })
            };

            upgradeAllContent.Children.Add(new CachedImage
            {
                Source = "btn_upgrade_arrow",
                WidthRequest = ProvideWidth("3"),
                HeightRequest = ProvideWidth("3")
            });

            upgradeAllContent.Children.Add(new Label
            {
                Text = Translate("UPGRADE ALL"),
                FontSize = Provide<double>(new FixedFontSizeExtension { Parameter = 9d }),
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = StaticResource<string>("BoldFont")
            });

            upgradeAllButton.Children.Add(upgradeAllContent);
            searchStack.Children.Add(upgradeAllButton);
            searchRow.Children.Add(searchStack);
            Children.Add(searchRow);

            // Rarity filter
            rarityLayout = new Grid
            {
                ColumnDefinitions = ParseColumns("90*,10*"),
                HeightRequest = ProvideWidth("10"),
                VerticalOptions = LayoutOptions.End
            };
            SetRow(rarityLayout, 4);
            rarityLayout.SetBinding(Element.AutomationIdProperty, new Binding("SortRarityVisible", converter: StaticResource<IValueConverter>("RarityAnimateConverter"), converterParameter: rarityLayout));

            var rarityBackground = new CachedImage
            {
                Source = "rarity_bg",
                Aspect = Aspect.Fill
            };
            SetColumnSpan(rarityBackground, 2);
            rarityLayout.Children.Add(rarityBackground);

            down_arrow = new CachedImage
            {
                Source = "down_arrow_white",
                WidthRequest = ProvideWidth("3"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            SetColumn(down_arrow, 1);
            rarityLayout.Children.Add(down_arrow);

            var rarityShowArea = new Grid();
            SetColumn(rarityShowArea, 1);
            rarityShowArea.GestureRecognizers.Add(CommandTap("SortRarityShowCommand"));
            rarityLayout.Children.Add(rarityShowArea);

            var rarityLevels = new RepeatableWrapLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ProvideWidth("8")
            };
            SetColumn(rarityLevels, 0);
            rarityLevels.SetValue(WrapLayout.UniformColumnsProperty, 6);
            rarityLevels.SetBinding(RepeatableWrapLayout.ItemsSourceProperty, "RarityLevels");
            rarityLevels.SetBinding(RepeatableWrapLayout.ItemTapCommandProperty, "SortRarityCommand");

            var rarityTemplate = new DataTemplate();
            var rarityTemplateLoader = new RarityTemplateLoader
            {
                parentValues = new object[] { rarityTemplate, rarityLevels, rarityLayout, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)rarityTemplate).LoadTemplate = rarityTemplateLoader.LoadDataTemplate;
            rarityLevels.SetValue(RepeatableWrapLayout.ItemTemplateProperty, rarityTemplate);

            rarityLayout.Children.Add(rarityLevels);
            Children.Add(rarityLayout);

            // Loading overlay
            var loadingOverlay = new Grid
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 119)
            };
            SetRow(loadingOverlay, 4);
            loadingOverlay.SetBinding(IsVisibleProperty, "IsLoading");
            Children.Add(loadingOverlay);
        }

        private static T Provide<T>(IMarkupExtension extension)
        {
            // Evaluates the extension with a null service provider and casts its result straight
            // to T.
            return (T)extension.ProvideValue(null);
        }

        private static double ProvideWidth(string parameter)
        {
            return Provide<double>(new WidthExtension { Parameter = parameter });
        }

        private static string Translate(string text)
        {
            return Provide<string>(new TranslationExtension { Text = text });
        }

        private T StaticResource<T>(string key)
        {
            // This grid's own resources are checked before the application's, so a local key
            // shadows a global one; a missing key gives default, such as null for a converter.
            if (Resources.TryGetValue(key, out var value) || Application.Current.Resources.TryGetValue(key, out value))
                return (T)value;
            return default(T);
        }

        private static TapGestureRecognizer CommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tap;
        }

        private static ColumnDefinitionCollection ParseColumns(string definitions)
        {
            return (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString(definitions);
        }

        private static RowDefinitionCollection ParseRows(string definitions)
        {
            return (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(definitions);
        }
    }
}
