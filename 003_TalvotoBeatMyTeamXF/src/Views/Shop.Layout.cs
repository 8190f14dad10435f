/*
 * Builds the shop view in code: a stretched background image under a vertical scroll view holding
 * a banner with a bound Lottie animation, then special offers, weekly bundles, and person, diamond
 * and coin pack sections. Each pack section is a header image and label over a three-column
 * collection. Bindings target paths under "Model" on the autowired view model.
 */
using System;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles;
using Lottie.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class Shop : Grid
    {
        private ScrollView scrollView;
        private AnimationView anim;
        private Grid specialOffersGrid;
        private SpecialOffers specialoffers;
        private WeeklyBundlePage weeklyBunlde;
        private Grid personPackGrid;
        private CollectionView personPackCollection;
        private Grid diarmondPackGrid;
        private CollectionView diamondPackCollection;
        private Grid coinPackGrid;
        private CollectionView coinPackCollection;

        /// <summary>
        /// The three templates are added to Resources first so that the later FindResource calls
        /// find them locally.
        /// </summary>
        private void InitializeComponent()
        {
            SetValue(ViewModelLocator.AutowireViewModelProperty, true);
            RowSpacing = 0;
            ColumnSpacing = 0;

            Resources.Add("PersonPackTemplate", new DataTemplate(LoadPersonPackTemplate));
            Resources.Add("DiamondPackTemplate", new DataTemplate(LoadDiamondPackTemplate));
            Resources.Add("CoinPackTemplate", new DataTemplate(LoadCoinPackTemplate));

            Children.Add(new CachedImage { Source = "bg2", Aspect = Aspect.Fill });

            scrollView = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                Padding = ScaledThickness(new Thickness(0, 0, 0, 5))
            };
            var content = new StackLayout { Spacing = 0 };

            var banner = new Grid { HeightRequest = ScaledWidth("30") };
            banner.Children.Add(new CachedImage { Source = "shop_banner_bg.jpg", Aspect = Aspect.Fill });
            anim = new AnimationView();
            anim.SetBinding(AnimationView.AnimationProperty, "Model.ShopLottieFile");
            anim.TranslationY = ScaledWidth("5");
            anim.Scale = 2;
            anim.SetBinding(Element.AutomationIdProperty, new Binding("Model.StartAnimation",
                converter: (IValueConverter)FindResource("IconLottieConverter"),
                converterParameter: anim));
            anim.TranslationX = ScaledWidth("-21");
            banner.Children.Add(anim);
            content.Children.Add(banner);

            specialOffersGrid = new Grid();
            specialOffersGrid.SetBinding(IsVisibleProperty, "Model.SpecialOffersVisible");
            specialOffersGrid.Children.Add(new CachedImage { Source = "contests_header_bg", Aspect = Aspect.AspectFill });
            var specialOffersHeader = new Label { Margin = ScaledThickness(new Thickness(2, 0, 2, 0)) };
            specialOffersHeader.SetBinding(Label.TextProperty, "Model.SpecialOffersHeader");
            specialOffersHeader.Style = (Style)FindResource("LabelShopHeader");
            specialOffersGrid.Children.Add(specialOffersHeader);
            specialoffers = new SpecialOffers();
            Grid.SetRow(specialoffers, 1);
            specialOffersGrid.Children.Add(specialoffers);
            content.Children.Add(specialOffersGrid);

            weeklyBunlde = new WeeklyBundlePage();
            content.Children.Add(weeklyBunlde);

            personPackGrid = new Grid();
            personPackGrid.Children.Add(new CachedImage { Source = "contests_header_bg", Aspect = Aspect.Fill });
            personPackGrid.Children.Add(new Label
            {
                Text = Localize("PACKS"),
                Style = (Style)FindResource("LabelShopHeader")
            });
            personPackGrid.Children.Add(new Label
            {
                Text = "OPEN 5 MEGA PACKS\nto EARN an NFT",
                FontFamily = (string)FindResource("RegularFont"),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#FDE024"),
                HorizontalOptions = LayoutOptions.End,
                Margin = ScaledThickness(new Thickness(0, 0, 4, 0))
            });
            personPackCollection = new CollectionView
            {
                Margin = ScaledThickness(new Thickness(2)),
                HeightRequest = ScaledWidth("46"),
                ItemTemplate = (DataTemplate)FindResource("PersonPackTemplate"),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    Span = 3,
                    VerticalItemSpacing = ScaledWidth("1"),
                    HorizontalItemSpacing = ScaledWidth("1")
                }
            };
            Grid.SetRow(personPackCollection, 1);
            personPackGrid.Children.Add(personPackCollection);
            content.Children.Add(personPackGrid);

            diarmondPackGrid = new Grid();
            diarmondPackGrid.Children.Add(new CachedImage { Source = "contests_header_bg", Aspect = Aspect.Fill });
            diarmondPackGrid.Children.Add(new Label
            {
                Text = Localize("DIAMONDS"),
                Style = (Style)FindResource("LabelShopHeader")
            });
            diamondPackCollection = new CollectionView
            {
                Margin = ScaledThickness(new Thickness(2)),
                ItemTemplate = (DataTemplate)FindResource("DiamondPackTemplate"),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    Span = 3,
                    VerticalItemSpacing = ScaledWidth("1"),
                    HorizontalItemSpacing = ScaledWidth("1")
                }
            };
            Grid.SetRow(diamondPackCollection, 1);
            diamondPackCollection.SetBinding(ItemsView.ItemsSourceProperty, "Model.DiamondPacks");
            diamondPackCollection.SetBinding(HeightRequestProperty, "Model.DiamondPacksHeight");
            diarmondPackGrid.Children.Add(diamondPackCollection);
            content.Children.Add(diarmondPackGrid);

            coinPackGrid = new Grid();
            coinPackGrid.Children.Add(new CachedImage { Source = "contests_header_bg", Aspect = Aspect.Fill });
            coinPackGrid.Children.Add(new Label
            {
                Text = Localize("COINS"),
                Style = (Style)FindResource("LabelShopHeader")
            });
            coinPackCollection = new CollectionView
            {
                Margin = ScaledThickness(new Thickness(2)),
                HeightRequest = ScaledWidth("92"),
                ItemTemplate = (DataTemplate)FindResource("CoinPackTemplate"),
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    Span = 3,
                    VerticalItemSpacing = ScaledWidth("1"),
                    HorizontalItemSpacing = ScaledWidth("1")
                }
            };
            Grid.SetRow(coinPackCollection, 1);
            coinPackCollection.SetBinding(ItemsView.ItemsSourceProperty, "Model.CoinPacks");
            coinPackGrid.Children.Add(coinPackCollection);
            content.Children.Add(coinPackGrid);

            scrollView.Content = content;
            Children.Add(scrollView);
        }

        /// <summary>
        /// Looks in this view's own Resources first, then falls back to the application-wide
        /// dictionary.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private static double ScaledWidth(string parameter)
        {
            // The markup extension is evaluated directly with a null service provider, and its
            // result is cast to double.
            return (double)((IMarkupExtension)new WidthExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static Thickness ScaledThickness(Thickness parameter)
        {
            return (Thickness)((IMarkupExtension)new ThicknessExtension { Parameter = parameter }).ProvideValue(null);
        }

        private static string Localize(string text)
        {
            return (string)((IMarkupExtension)new TranslationExtension { Text = text }).ProvideValue(null);
        }
    }
}
