/*
 * Builds in code the view tree for one pack card and returns it as a template's content.
 * LoadDataTemplate creates a three-row grid: a background image over the top two rows, a timer
 * strip in the top row, and a stack of overlapping layers in the bottom row. Each layer's
 * visibility is bound to a flag on the item, so one template covers several card states. Bindings
 * name no source, so they resolve against whatever BindingContext the card receives. Converters
 * come from FindResource, which checks the parentValues elements before the application resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.BindingModels;
using FFImageLoading.Forms;
using AiForms.Layouts;
using Lottie.Forms;
using Talvoto.BeatMyTeam.XF.Controls;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPackTab : Grid
    {
        private sealed partial class PackCardDataTemplate
        {
            internal object LoadDataTemplate()
            {
                // Rows split the height 10:71:19, so with a height of 100 units the rows get 10,
                // 71 and 19. Padding, height and later sizes come from ProvideValue(null), so each
                // is computed once, when the card is built.
                var packGrid = new CustomMrGrid
                {
                    IsClippedToBounds = true,
                    Padding = (Thickness)new ThicknessExtension
                    {
                        Parameter = new Thickness(0.5)
                    }.ProvideValue(null),
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HeightRequest = (double)new WidthExtension
                    {
                        Parameter = "39"
                    }.ProvideValue(null),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(10, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(71, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength(19, GridUnitType.Star) },
                    },
                };
                // Tapping runs the bound item's TappedCommand, with the grid's tap animation
                // switched on.
                packGrid.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
                packGrid.SetBinding(MR.Gestures.Grid.TappedCommandProperty, new Binding("TappedCommand"));

                // A new scope is made on every call, so each card has its own "backgroundImage"
                // and "gridTimer" names. Many cards can hold the same names without a clash, and
                // FindByName on one card finds only its own elements.
                Xamarin.Forms.Internals.INameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(packGrid, nameScope);

                var backgroundImage = new CachedImage
                {
                    StyleId = "backgroundImage",
                    Aspect = Aspect.Fill,
                };
                nameScope.RegisterName("backgroundImage", backgroundImage);
                // Rows 0 and 1 together cover 81% of the card. The bottom 19% stays free for the
                // buttons.
                Grid.SetRow(backgroundImage, 0);
                Grid.SetRowSpan(backgroundImage, 2);
                // The image is chosen from the item's Type through the PackImageConverter
                // resource, not from a fixed file.
                backgroundImage.SetBinding(CachedImage.SourceProperty, new Binding("Type", converter: (IValueConverter)FindResource("PackImageConverter")));
                packGrid.Children.Add(backgroundImage);

                var gridTimer = new Grid
                {
                    StyleId = "gridTimer",
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) },
                    },
                };
                // gridTimer gets no row, so it sits in row 0. It is added after the background
                // image and so draws on top of it.
                nameScope.RegisterName("gridTimer", gridTimer);
                gridTimer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTimer"));

                var timerBackground = new CachedImage
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("pack_countdown_bg"),
                };
                // The backdrop spans both columns (20:80). The countdown text sits only in the
                // wider right column.
                Grid.SetColumnSpan(timerBackground, 2);
                gridTimer.Children.Add(timerBackground);

                var timerText = new Label
                {
                    FontSize = (double)new FontSizeExtension { Parameter = FontSizeType.XXSmall }.ProvideValue(null),
                    TextColor = Color.FromRgb(129, 194, 254),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // A dynamic resource, not a fixed value, so the label picks up a new font if
                // "SemiBoldFont" changes at run time.
                timerText.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
                timerText.SetBinding(Label.TextProperty, new Binding("TimerText"));
                Grid.SetColumn(timerText, 1);
                gridTimer.Children.Add(timerText);
                packGrid.Children.Add(gridTimer);

                var shopButton = new Image
                {
                    Source = ImageSource.FromFile("button_shop_blue"),
                    Aspect = Aspect.Fill,
                    Scale = 1.05,
                };
                // The bottom row holds five layers: shopButton, openText, unLockLayout, adsLayout
                // and lockedLayout. Each has its own visibility binding, so more than one can show
                // at once. When they overlap, children added later draw above earlier ones.
                Grid.SetRow(shopButton, 2);
                // The shop button shows when IsAds is false. adsLayout shows only when it is true,
                // so exactly one of the two button images fills the row.
                shopButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                packGrid.Children.Add(shopButton);

                var openText = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = (double)new FontSizeExtension { Parameter = FontSizeType.Small }.ProvideValue(null),
                    TranslationY = (double)new WidthExtension
                    {
                        Parameter = "-1"
                    }.ProvideValue(null),
                    Text = (string)new TranslationExtension { Text = "OPEN NOW!" }.ProvideValue(null),
                    TextColor = Color.White,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                };
                openText.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
                Grid.SetRow(openText, 2);
                // "OPEN NOW!" shows when IsLocked is false. unLockLayout binds IsLocked directly,
                // so the label and the price line never show together.
                openText.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                packGrid.Children.Add(openText);

                var unLockLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Orientation = StackOrientation.Horizontal,
                };
                Grid.SetRow(unLockLayout, 2);
                unLockLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLocked"));

                var priceText = new Label
                {
                    FontSize = (double)new FixedFontSizeExtension { Parameter = 14d }.ProvideValue(null),
                    TextColor = Color.White,
                };
                priceText.SetDynamicResource(Label.FontFamilyProperty, "SemiBoldFont");
                Grid.SetColumn(priceText, 0);
                // UnlockPrice is shown as it comes, with no converter or format string.
                priceText.SetBinding(Label.TextProperty, new Binding("UnlockPrice"));
                unLockLayout.Children.Add(priceText);

                var diamondIcon = new CachedImage
                {
                    Source = ImageSource.FromFile("icon_diamond"),
                    WidthRequest = (double)new WidthExtension
                    {
                        Parameter = "4"
                    }.ProvideValue(null),
                };
                Grid.SetColumn(diamondIcon, 1);
                // The diamond shows when IsLockedIcon is false. The padlock below binds the same
                // flag without inversion, so exactly one of the two icons is visible.
                diamondIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLockedIcon", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                unLockLayout.Children.Add(diamondIcon);
                packGrid.Children.Add(unLockLayout);

                var adsLayout = new Grid();
                Grid.SetRow(adsLayout, 2);
                // This layer shows only for ad packs. It draws the green ads button under a
                // centred icon and label.
                adsLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds"));

                var adsButton = new Image
                {
                    Source = ImageSource.FromFile("button_ads_green"),
                    Aspect = Aspect.Fill,
                    Scale = 1.05,
                };
                adsButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds"));
                adsLayout.Children.Add(adsButton);

                var adsContent = new StackLayout
                {
                    Spacing = (double)new WidthExtension
                    {
                        Parameter = "1"
                    }.ProvideValue(null),
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Center,
                    TranslationY = (double)new WidthExtension
                    {
                        Parameter = "-0.75"
                    }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.Center,
                };
                // The content row is nudged up by a WidthExtension-derived offset. The inner label
                // gets a further offset of its own.
                adsContent.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds"));

                var adsIcon = new CachedImage
                {
                    Source = ImageSource.FromFile("icon_ads_gray"),
                    WidthRequest = (double)new WidthExtension
                    {
                        Parameter = "4"
                    }.ProvideValue(null),
                    TranslationX = (double)new WidthExtension
                    {
                        Parameter = "1"
                    }.ProvideValue(null),
                };
                adsContent.Children.Add(adsIcon);

                var adsText = new Label
                {
                    Text = (string)new TranslationExtension { Text = "OPEN NOW!" }.ProvideValue(null),
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    FontSize = (double)new FixedFontSizeExtension { Parameter = 11d }.ProvideValue(null),
                    TranslationY = (double)new WidthExtension
                    {
                        Parameter = "-0.25"
                    }.ProvideValue(null),
                };
                adsContent.Children.Add(adsText);
                adsLayout.Children.Add(adsContent);
                packGrid.Children.Add(adsLayout);

                // The padlock layer shows for non-ad packs, the same condition as shopButton. It
                // is added last, so it draws above every other bottom-row layer.
                var lockedLayout = new Grid
                {
                    TranslationY = (double)new WidthExtension
                    {
                        Parameter = "-1.25"
                    }.ProvideValue(null),
                };
                Grid.SetRow(lockedLayout, 2);
                lockedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAds", converter: (IValueConverter)FindResource("InverseBoolConverter")));

                var lockedIcon = new CachedImage
                {
                    Source = ImageSource.FromFile("locked_icon"),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = new WidthExtension
                    {
                        Parameter = "4"
                    }.ProvideValue(null) is double lockedIconWidth ? lockedIconWidth : -1,
                };
                lockedIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLockedIcon"));
                lockedLayout.Children.Add(lockedIcon);
                packGrid.Children.Add(lockedLayout);

                // The root grid is returned as object. The caller supplies the BindingContext that
                // all the bindings above read from.
                return packGrid;
            }

            /// <summary>
            /// Looks up a resource by key, such as a converter. It checks each entry of
            /// parentValues in the order the sequence yields them and returns the first match from
            /// a VisualElement's own Resources. Entries that are not VisualElements are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // If no element holds the key, the application-wide dictionary is used. Its
                // indexer throws when the key is missing there as well, so a misspelled converter
                // name fails while the card is built, not later during binding.
                return Application.Current.Resources[key];
            }
        }
    }
}
