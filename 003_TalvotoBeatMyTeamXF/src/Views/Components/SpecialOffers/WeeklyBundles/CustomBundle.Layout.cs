/*
 * Builds a weekly bundle offer card entirely in code. The card has a header row with a title and a
 * countdown, and below it a bundle panel with three item cards joined by plus signs, a discount
 * badge and a buy or purchased button. InitializeComponent creates the outer grid and calls
 * CreateBundle, which rebinds its own BindingContext through WeeklyBundleConverter, so every
 * descendant binding resolves against that converted value. Sizes, fonts and translations come
 * from markup extensions evaluated directly, and converters and strings come from the local
 * resource dictionary before the application one.
 */
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Converters;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views.Components.SpecialOffers.WeeklyBundles
{
    public partial class CustomBundle : ContentView           
    {
        /// <summary>
        /// Colour of the "+" labels placed between the item cards.
        /// </summary>
        private static readonly Color PlusColor = Color.FromHex("#8F5BA6");
        /// <summary>
        /// Background of each card footer strip behind the quantity label.
        /// </summary>
        private static readonly Color CardFooterColor = Color.FromHex("#1E1C32");

        public CustomBundle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the whole visual tree without XAML. WeeklyBundleConverter is added to the local
        /// Resources first; CreateBundle later looks it up through GetResource, and without it the
        /// lookup falls back to application resources.
        /// </summary>
        private void InitializeComponent()
        {
            Margin = ScaledThickness(new Thickness(2, 2, 2, 5));
            WidthRequest = ScaledWidth("22");
            Resources.Add("WeeklyBundleConverter", new WeeklyBundleConverter());

            var headerRow = new RowDefinition();
            headerRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: GetConverter("WidthConverter"), converterParameter: "6"));

            var layout = new Grid { Padding = ScaledThickness(new Thickness(0, 5, 0, 0)) };
            layout.RowDefinitions.Add(headerRow);
            layout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            AddColumns(layout, 9, 68, 23);

            var header = new CachedImage { Source = "special_offers_header", Aspect = Aspect.Fill };
            Grid.SetColumnSpan(header, 3);
            layout.Children.Add(header);

            var title = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontFamily = GetString("SemiBoldFont"),
                FontSize = ScaledFontSize(FontSizeType.Medium),
                Margin = ScaledThickness(new Thickness(4, 0, 0, 0)),
            };
            title.SetBinding(Label.TextProperty, "Title");
            Grid.SetColumn(title, 1);
            layout.Children.Add(title);

            var timeLeft = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = ScaledFontSize(FontSizeType.Small),
                FontFamily = GetString("SemiBoldFont"),
            };
            timeLeft.SetBinding(Label.TextProperty, new Binding("TimeLeft", converter: GetConverter("RemainingTimerConveter")));
            timeLeft.SetBinding(VisualElement.IsVisibleProperty, new Binding("DayLeft", converter: GetConverter("IsStringEmptyReverseConverter")));
            Grid.SetColumn(timeLeft, 2);
            layout.Children.Add(timeLeft);

            layout.Children.Add(CreateBundle());

            Content = layout;
        }

        /// <summary>
        /// Sits in row 1 of the outer grid across all three columns. Rows 88/7/6 give the item area
        /// about 87% of the height, and the buttons and badge span the two thin rows at the bottom.
        /// </summary>
        private Grid CreateBundle()
        {
            var bundle = new Grid { HeightRequest = ScaledWidth("60") };
            AddRows(bundle, 88, 7, 6);
            Grid.SetRow(bundle, 1);
            Grid.SetColumnSpan(bundle, 3);
            bundle.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsPurchased", converter: GetConverter("InverseBoolConverter")));
            bundle.SetBinding(VisualElement.OpacityProperty, new Binding("IsPurchased", converter: GetConverter("IsDisableConverter")));
            // Swaps the context for this subtree, so paths such as PrizeType, DiamondQuantity,
            // IsBestValue and Bundle.BuyCommand below resolve against the converted Bundles value.
            bundle.SetBinding(BindingContextProperty, new Binding("Bundles", converter: GetConverter("WeeklyBundleConverter")));

            // Covers rows 0 and 1 only; the buttons overlap its lower edge by also spanning row 2.
            var background = new CachedImage { Source = "offers_bg", Aspect = Aspect.Fill };
            Grid.SetRowSpan(background, 2);
            bundle.Children.Add(background);

            // Children draw in insertion order, so everything added after the background renders
            // on top of it.
            bundle.Children.Add(CreateContents());
            bundle.Children.Add(CreateDiscountBadge());
            bundle.Children.Add(CreateBuyButton());
            bundle.Children.Add(CreatePurchasedButton());
            return bundle;
        }

        /// <summary>
        /// Columns 1/29/4/30/4/30/1 place cards at indexes 1, 3 and 5, plus signs at 2 and 4, and
        /// thin gutters at both edges.
        /// </summary>
        private Grid CreateContents()
        {
            var contents = new Grid
            {
                ColumnSpacing = ScaledWidth("2"),
                RowSpacing = ScaledWidth("1"),
                VerticalOptions = LayoutOptions.Center,
            };
            AddColumns(contents, 1, 29, 4, 30, 4, 30, 1);

            contents.Children.Add(CreatePrizeCard());
            contents.Children.Add(CreatePlusLabel(2));
            contents.Children.Add(CreateDiamondCard());
            contents.Children.Add(CreatePlusLabel(4));
            contents.Children.Add(CreateCoinCard());
            return contents;
        }

        /// <summary>
        /// The prize image fills rows 1–2 of the card grid (67 + 17 stars), so it also covers the
        /// footer area that the other two cards reserve for their quantity labels.
        /// </summary>
        private Frame CreatePrizeCard()
        {
            var card = CreateCardGrid();

            var prize = new CachedImage { Aspect = Aspect.Fill };
            prize.SetBinding(CachedImage.SourceProperty, new Binding("PrizeType", converter: GetConverter("BundlesContentImageConverter")));
            Grid.SetRow(prize, 1);
            Grid.SetRowSpan(prize, 2);
            Grid.SetColumn(prize, 1);
            card.Children.Add(prize);

            card.Children.Add(CreatePlayerGlow());
            // Its height request is scaled "35", the same as the coin card; the diamond card uses
            // "38".
            return CreateCardFrame(card, 1, "35");
        }

        /// <summary>
        /// Layering runs from back to front: card glow, filled pack background, pack art, footer
        /// strip, quantity label, then the player glow on top.
        /// </summary>
        private Frame CreateDiamondCard()
        {
            var card = CreateCardGrid();

            var background = CreateCardImage("diamondpack_bg");
            background.Aspect = Aspect.Fill;
            card.Children.Add(background);
            card.Children.Add(CreateCardImage("diamondpack2_bg"));
            card.Children.Add(CreateCardFooter());
            card.Children.Add(CreateQuantityLabel("DiamondQuantity", Color.FromHex("#2D8FA7"), " ", "DIAMONDS"));
            card.Children.Add(CreatePlayerGlow());
            return CreateCardFrame(card, 3, "38");
        }

        private Frame CreateCoinCard()
        {
            var card = CreateCardGrid();

            var background = CreateCardImage("coinpack_bg");
            background.Aspect = Aspect.Fill;
            card.Children.Add(background);
            card.Children.Add(CreateCardImage("coinpack3_bg"));
            card.Children.Add(CreateCardFooter());
            card.Children.Add(CreateQuantityLabel("CoinQuantity", Color.FromHex("#FFEA60"), "  ", "COINS"));
            card.Children.Add(CreatePlayerGlow());
            return CreateCardFrame(card, 5, "35");
        }

        /// <summary>
        /// Rows 6/67/17/6/2 and columns 5/90/5 give a padded cell (row 1, column 1) for art and a
        /// strip below it (row 2) for the footer. The selected-card glow is added first and spans
        /// every cell, so it stays behind later children.
        /// </summary>
        private static Grid CreateCardGrid()
        {
            var card = new Grid();
            AddRows(card, 6, 67, 17, 6, 2);
            AddColumns(card, 5, 90, 5);

            var glow = new CachedImage { Source = "selected_card_glow", Aspect = Aspect.Fill };
            Grid.SetRowSpan(glow, 5);
            Grid.SetColumnSpan(glow, 3);
            card.Children.Add(glow);
            return card;
        }

        /// <summary>
        /// Column is the index within CreateContents' seven-column grid, and height is a
        /// width-scaled string passed to ScaledWidth.
        /// </summary>
        private static Frame CreateCardFrame(Grid card, int column, string height)
        {
            var frame = new Frame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = ScaledWidth(height),
                Content = card,
            };
            Grid.SetColumn(frame, column);
            return frame;
        }

        /// <summary>
        /// Targets the large art cell at row 1, column 1, with the default aspect unless the caller
        /// overrides it as the pack backgrounds do.
        /// </summary>
        private static CachedImage CreateCardImage(string source)
        {
            var image = new CachedImage { Source = source };
            Grid.SetRow(image, 1);
            Grid.SetColumn(image, 1);
            return image;
        }

        private static CachedImage CreatePlayerGlow()
        {
            // Scale 1.2 enlarges the glow by 20% when it is drawn, without changing its layout
            // cell (rows 1–3, column 1), so it spills past the art area.
            var glow = new CachedImage { Source = "player_glow", Aspect = Aspect.Fill, Scale = 1.2 };
            Grid.SetRow(glow, 1);
            Grid.SetRowSpan(glow, 3);
            Grid.SetColumn(glow, 1);
            return glow;
        }

        private static PancakeView CreateCardFooter()
        {
            var footer = new PancakeView
            {
                BackgroundColor = CardFooterColor,
                CornerRadius = new CornerRadius(0, 0, 7, 7),
            };
            Grid.SetRow(footer, 2);
            Grid.SetColumn(footer, 1);
            return footer;
        }

        /// <summary>
        /// Composes three spans: the bound quantity in the given colour, a literal separator, and
        /// the translated unit in gray. For example, a DiamondQuantity of 500 gives "500 DIAMONDS"
        /// with a single space, while coins use two spaces.
        /// </summary>
        private static Label CreateQuantityLabel(string quantityPath, Color quantityColor, string separator, string unit)
        {
            var quantity = new Span { TextColor = quantityColor };
            quantity.SetBinding(Span.TextProperty, quantityPath);

            var text = new FormattedString();
            text.Spans.Add(quantity);
            text.Spans.Add(new Span { Text = separator });
            text.Spans.Add(new Span { Text = Translate(unit), TextColor = Color.Gray });

            var label = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = ScaledFontSize(FontSizeType.XSmall),
                FormattedText = text,
            };
            // Row 2 is the footer strip; the label is added after the footer so it renders over
            // it.
            Grid.SetRow(label, 2);
            Grid.SetColumn(label, 1);
            return label;
        }

        private static Label CreatePlusLabel(int column)
        {
            var plus = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = ScaledWidth("5"),
                Text = "+",
                FontSize = ScaledFontSize(FontSizeType.XXXXXXXLarge),
                TextColor = PlusColor,
            };
            Grid.SetColumn(plus, column);
            return plus;
        }

        /// <summary>
        /// The bound percentage is formatted with "{0}%" and followed by a space and the translated
        /// "OFF", so 25 displays as "25% OFF".
        /// </summary>
        private Grid CreateDiscountBadge()
        {
            var discount = new Span();
            discount.SetBinding(Span.TextProperty, new Binding("Bundle.DiscountPercentage", stringFormat: "{0}%"));

            var text = new FormattedString();
            text.Spans.Add(discount);
            text.Spans.Add(new Span { Text = " " });
            text.Spans.Add(new Span { Text = Translate("OFF") });

            var badge = new Frame
            {
                BackgroundColor = Color.FromHex("#33000000"),
                BorderColor = Color.FromHex("#77FFFFFF"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Padding = ScaledThickness(new Thickness(2, 1)),
                TranslationY = ScaledWidth("4.5"),
                Content = new Label { FormattedText = text },
            };
            // The badge and its container have separate visibility bindings, so the badge shows
            // only when IsBestValue is true and the container's Bundle.IsPurchased binding also
            // lets it show.
            badge.SetBinding(VisualElement.IsVisibleProperty, "IsBestValue");

            var container = new Grid();
            Grid.SetRow(container, 1);
            Grid.SetRowSpan(container, 2);
            container.SetBinding(VisualElement.IsVisibleProperty, new Binding("Bundle.IsPurchased", converter: GetConverter("InverseBoolConverter")));
            container.Children.Add(badge);
            return container;
        }

        /// <summary>
        /// Shares rows 1–2 with the purchased button. This one binds visibility through
        /// InverseBoolConverter, while the purchased one binds Bundle.IsPurchased directly, so the
        /// two occupy one slot.
        /// </summary>
        private CustomMrGrid CreateBuyButton()
        {
            var button = CreateButtonGrid();
            button.SetBinding(MR.Gestures.Grid.TappedCommandProperty, "Bundle.BuyCommand");
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding("Bundle.IsPurchased", converter: GetConverter("InverseBoolConverter")));

            var price = CreateButtonLabel();
            // The binding passes the whole Bundle object to BundleCurrencyConverter instead of a
            // single price property.
            price.SetBinding(Label.TextProperty, new Binding("Bundle", converter: GetConverter("BundleCurrencyConverter")));

            button.Children.Add(CreateButtonImage());
            button.Children.Add(price);
            return button;
        }

        private CustomMrGrid CreatePurchasedButton()
        {
            var button = CreateButtonGrid();
            button.SetBinding(VisualElement.IsVisibleProperty, "Bundle.IsPurchased");

            var purchased = CreateButtonLabel();
            // Fixed translated text; only visibility is bound on this button.
            purchased.Text = Translate("PURCHASED");

            button.Children.Add(CreateButtonImage());
            button.Children.Add(purchased);
            return button;
        }

        private static CustomMrGrid CreateButtonGrid()
        {
            var button = new CustomMrGrid
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = ScaledWidth("40"),
            };
            // Enables the tap animation that CustomMrGrid exposes through
            // IsTappedAnimationProperty.
            button.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);
            Grid.SetRow(button, 1);
            Grid.SetRowSpan(button, 2);
            return button;
        }

        private static CachedImage CreateButtonImage()
        {
            return new CachedImage { Source = "buttonBlue", Aspect = Aspect.Fill };
        }

        private Label CreateButtonLabel()
        {
            return new Label
            {
                FontFamily = GetString("BoldFont"),
                TextColor = Color.White,
                FontSize = ScaledFontSize(FontSizeType.Medium),
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
            };
        }

        /// <summary>
        /// Each value is a star weight, so a row's share is its weight divided by the sum. For
        /// example, 88/7/6 gives the first row 88/101 of the height.
        /// </summary>
        private static void AddRows(Grid grid, params double[] stars)
        {
            foreach (var star in stars)
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(star, GridUnitType.Star) });
        }

        private static void AddColumns(Grid grid, params double[] stars)
        {
            foreach (var star in stars)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(star, GridUnitType.Star) });
        }

        /// <summary>
        /// Checks this view's Resources first, then indexes Application.Current.Resources, so a key
        /// missing from both fails here.
        /// </summary>
        private object GetResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private IValueConverter GetConverter(string key)
        {
            return (IValueConverter)GetResource(key);
        }

        private string GetString(string key)
        {
            return (string)GetResource(key);
        }

        /// <summary>
        /// Passes null as the service provider, so it only works with extensions whose ProvideValue
        /// does not use one.
        /// </summary>
        private static object ProvideValue(IMarkupExtension extension)
        {
            return extension.ProvideValue(null);
        }

        private static Thickness ScaledThickness(Thickness thickness)
        {
            return (Thickness)ProvideValue(new ThicknessExtension { Parameter = thickness });
        }

        /// <summary>
        /// Takes the width as a string because that is the type WidthExtension.Parameter is set
        /// with here, just as it would be from markup.
        /// </summary>
        private static double ScaledWidth(string width)
        {
            return (double)ProvideValue(new WidthExtension { Parameter = width });
        }

        private static double ScaledFontSize(FontSizeType size)
        {
            return (double)ProvideValue(new FontSizeExtension { Parameter = size });
        }

        private static string Translate(string text)
        {
            return (string)ProvideValue(new TranslationExtension { Text = text });
        }
    }
}
