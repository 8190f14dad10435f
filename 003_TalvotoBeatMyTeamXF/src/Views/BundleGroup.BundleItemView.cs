/*
 * Builds in code the visual tree of one bundle card and of each entry in its content list. Every
 * element is bound by property path to the card's data context: IsPurchased, IsBestValue, IsFree,
 * Title, Content and BuyCommand. CreateBundleView assembles a six-row grid from small factories
 * for scaled rows, title frames, discount badges and action buttons, and hands
 * CreateBundleContentView to the content list as its item template. Sizes come from markup
 * extensions evaluated directly. Converters and fonts are looked up first in this view's
 * resources, then in the application's. Title frames, backgrounds and discount badges come in
 * pairs that share a cell, with opposite IsBestValue visibility bindings, so one of each pair
 * shows at a time.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Extensions;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class BundleGroup : ContentView
    {
        private View CreateBundleView()
        {
            var bundleGrid = new Grid
            {
                Padding = (Thickness)ProvideMarkupValue(new ThicknessExtension { Parameter = new Thickness(3, 5) })
            };
            // A relative basis of 0.4 makes each card take 40% of the parent FlexLayout's main
            // axis, not a fixed size.
            FlexLayout.SetBasis(bundleGrid, new FlexBasis(0.4f, true));
            // Once IsPurchased is true, the whole card, buttons included, stops taking input, and
            // the next binding changes its opacity.
            bundleGrid.SetBinding(VisualElement.IsEnabledProperty, new Binding("IsPurchased", converter: GetConverter("InverseBoolConverter")));
            bundleGrid.SetBinding(VisualElement.OpacityProperty, new Binding("IsPurchased", converter: GetConverter("IsDisableConverter")));

            // Row layout: row 0 holds the title; rows 1–2 hold the background and content; rows
            // 2–4 hold the action buttons, overlapping the content's lower row; row 5 holds the
            // discount badge.
            bundleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Scaled rows take their height from WidthConverter and the given parameter, so they
            // scale with it rather than being fixed pixel heights.
            bundleGrid.RowDefinitions.Add(CreateScaledRow("55"));
            bundleGrid.RowDefinitions.Add(CreateScaledRow("5"));
            bundleGrid.RowDefinitions.Add(CreateScaledRow("1"));
            bundleGrid.RowDefinitions.Add(CreateScaledRow("2"));
            bundleGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Both title frames sit in row 0 (the default). The translucent one shows when
            // IsBestValue is false, and the purple one when it is true.
            bundleGrid.Children.Add(CreateTitleFrame(Color.FromHex("#33000000"), GetConverter("InverseBoolConverter")));
            bundleGrid.Children.Add(CreateTitleFrame(Color.FromHex("#6E32B9"), null));

            var backgroundGrid = new Grid();

            // Both images fill the same cell of backgroundGrid. IsBestValue decides which one is
            // visible.
            var regularBackground = new CachedImage { Source = "bundle_bg", Aspect = Aspect.Fill };
            Grid.SetRowSpan(regularBackground, 5);
            Grid.SetColumnSpan(regularBackground, 4);
            regularBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBestValue", converter: GetConverter("InverseBoolConverter")));
            backgroundGrid.Children.Add(regularBackground);

            var bestValueBackground = new CachedImage { Source = "best_value_bundle_bg", Aspect = Aspect.Fill };
            Grid.SetRowSpan(bestValueBackground, 5);
            Grid.SetColumnSpan(bestValueBackground, 4);
            bestValueBackground.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBestValue"));
            backgroundGrid.Children.Add(bestValueBackground);

            var backgroundFrame = new Frame
            {
                CornerRadius = (float)ProvideMarkupValue(new FloatExtension { Parameter = "2" }),
                Margin = (Thickness)ProvideMarkupValue(new ThicknessExtension { Parameter = new Thickness(0, 1, 0, 0) }),
                Content = backgroundGrid
            };
            // The frame spans the same rows as the content list added next, so the list draws over
            // this background.
            Grid.SetRow(backgroundFrame, 1);
            Grid.SetRowSpan(backgroundFrame, 2);
            bundleGrid.Children.Add(backgroundFrame);

            var contentList = new FlexLayout
            {
                Direction = FlexDirection.Column,
                Margin = (Thickness)ProvideMarkupValue(new ThicknessExtension { Parameter = new Thickness(0, 7) })
            };
            Grid.SetRow(contentList, 1);
            Grid.SetRowSpan(contentList, 2);
            // The bound Content value passes through BundlesContentListTypeConverter before
            // becoming the items source. Each resulting item is bound to PrizeType and Quantity by
            // the template.
            contentList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Content", converter: GetConverter("BundlesContentListTypeConverter")));
            // The DataTemplate calls CreateBundleContentView once per item, so every entry gets
            // its own fresh view.
            BindableLayout.SetItemTemplate(contentList, new DataTemplate(CreateBundleContentView));
            bundleGrid.Children.Add(contentList);

            // The tag sits at the top-right of row 1 and is pushed right by TranslationX so it
            // overhangs the card edge.
            var bestValueTag = new CachedImage
            {
                Source = "best_value_tag",
                TranslationX = (double)ProvideMarkupValue(new WidthExtension { Parameter = "3.7" }),
                WidthRequest = (double)ProvideMarkupValue(new WidthExtension { Parameter = "21" }),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(bestValueTag, 1);
            bestValueTag.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBestValue"));
            bundleGrid.Children.Add(bestValueTag);

            // Both badges share row 5. The plain one reads DiscountPercentage and shows when not
            // best value. The red one reads Bundle.DiscountPercentage and shows when best value.
            bundleGrid.Children.Add(CreateDiscountBadge(Color.FromHex("#33000000"), "DiscountPercentage", GetConverter("InverseBoolConverter")));
            bundleGrid.Children.Add(CreateDiscountBadge(Color.FromHex("#EE0204"), "Bundle.DiscountPercentage", null));

            var priceLabel = new Label();
            // Path "." passes the whole binding context, not one property, to
            // BundleCurrencyConverter to produce the price text.
            priceLabel.SetBinding(Label.TextProperty, new Binding(".", converter: GetConverter("BundleCurrencyConverter")));
            var buyButton = CreateActionButton(priceLabel);
            // Tapping runs BuyCommand through the MR.Gestures tapped command, and the button is
            // hidden once purchased.
            buyButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, new Binding("BuyCommand"));
            buyButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPurchased", converter: GetConverter("InverseBoolConverter")));
            bundleGrid.Children.Add(buyButton);

            var purchasedButton = CreateActionButton(new Label { Text = Translate("PURCHASED") });
            purchasedButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPurchased"));
            bundleGrid.Children.Add(purchasedButton);

            // The claim button reuses BuyCommand. Its visibility follows IsFree alone, independent
            // of IsPurchased.
            var claimButton = CreateActionButton(new Label { Text = Translate("CLAIM") });
            claimButton.SetBinding(MR.Gestures.Grid.TappedCommandProperty, new Binding("BuyCommand"));
            claimButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFree"));
            bundleGrid.Children.Add(claimButton);

            return bundleGrid;
        }

        /// <summary>
        /// One entry of a bundle's content list: the prize image and its quantity.
        /// </summary>
        private View CreateBundleContentView()
        {
            var image = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                WidthRequest = (double)ProvideMarkupValue(new WidthExtension { Parameter = "8" })
            };
            // The image source is converted from the item's PrizeType, not bound to a file name.
            image.SetBinding(CachedImage.SourceProperty, new Binding("PrizeType", converter: GetConverter("BundlesContentImageConverter")));

            var quantity = new Label
            {
                FontFamily = (string)LookupStaticResource("SemiBoldFont"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            quantity.SetBinding(Label.TextProperty, new Binding("Quantity"));

            return new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Children = { image, quantity }
            };
        }

        /// <summary>
        /// The row's height binding uses path ".", so the binding context itself is the converter's
        /// input, with the parameter string as the converter argument.
        /// </summary>
        private RowDefinition CreateScaledRow(string parameter)
        {
            var row = new RowDefinition();
            row.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: GetConverter("WidthConverter"), converterParameter: parameter));
            return row;
        }

        /// <summary>
        /// Passing a null converter binds visibility straight to IsBestValue; passing
        /// InverseBoolConverter shows the frame only when IsBestValue is false.
        /// </summary>
        private Frame CreateTitleFrame(Color backgroundColor, IValueConverter visibilityConverter)
        {
            var titleLabel = new Label
            {
                FontSize = (double)ProvideMarkupValue(new FontSizeExtension { Parameter = FontSizeType.XSmall }),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));

            var titleFrame = new Frame
            {
                BackgroundColor = backgroundColor,
                Padding = (Thickness)ProvideMarkupValue(new ThicknessExtension { Parameter = new Thickness(1, 2) }),
                Content = titleLabel
            };
            titleFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBestValue", converter: visibilityConverter));
            return titleFrame;
        }

        private Frame CreateDiscountBadge(Color backgroundColor, string discountPath, IValueConverter visibilityConverter)
        {
            var formattedText = new FormattedString();
            var discountSpan = new Span();
            // discountPath is resolved against the binding context. With stringFormat "{0}%", a
            // value of 25 renders as "25%". The next spans add a space and the translated OFF
            // text.
            discountSpan.SetBinding(Span.TextProperty, new Binding(discountPath, stringFormat: "{0}%"));
            formattedText.Spans.Add(discountSpan);
            formattedText.Spans.Add(new Span { Text = " " });
            formattedText.Spans.Add(new Span { Text = Translate("OFF") });

            var badge = new Frame
            {
                BackgroundColor = backgroundColor,
                BorderColor = Color.FromHex("#77FFFFFF"),
                HorizontalOptions = LayoutOptions.Center,
                Padding = (Thickness)ProvideMarkupValue(new ThicknessExtension { Parameter = new Thickness(2, 1) }),
                TranslationY = (double)ProvideMarkupValue(new WidthExtension { Parameter = "-1" }),
                Content = new Label { FormattedText = formattedText }
            };
            // Row 5 is the last, auto-sized row, so the badge's height sets that row's height.
            Grid.SetRow(badge, 5);
            badge.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBestValue", converter: visibilityConverter));
            return badge;
        }

        /// <summary>
        /// The passed label is restyled in place, so its earlier font, colour and size are
        /// overwritten.
        /// </summary>
        private CustomMrGrid CreateActionButton(Label caption)
        {
            var button = new CustomMrGrid
            {
                TranslationY = (double)ProvideMarkupValue(new WidthExtension { Parameter = "1.5" }),
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = (double)ProvideMarkupValue(new WidthExtension { Parameter = "25" })
            };
            // Rows 2–4 let the button overlap the lower part of the content area and the scaled
            // rows beneath it.
            Grid.SetRow(button, 2);
            Grid.SetRowSpan(button, 3);
            button.SetValue(CustomMrGrid.IsTappedAnimationProperty, true);

            // The image is added before the caption so the caption draws on top of it.
            button.Children.Add(new CachedImage { Source = "buttonBlue", Aspect = Aspect.Fill });

            caption.FontFamily = (string)LookupStaticResource("BoldFont");
            caption.TextColor = Color.White;
            caption.FontSize = (double)ProvideMarkupValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
            caption.VerticalOptions = LayoutOptions.Center;
            caption.HorizontalTextAlignment = TextAlignment.Center;
            button.Children.Add(caption);

            return button;
        }

        private string Translate(string key)
        {
            // The key goes into TranslationExtension.Text, and the evaluated result is cast to
            // string.
            return (string)ProvideMarkupValue(new TranslationExtension { Text = key });
        }

        private static object ProvideMarkupValue(IMarkupExtension extension)
        {
            // No service provider is passed, so this works only for extensions whose ProvideValue
            // does not need one.
            return extension.ProvideValue(null);
        }

        private IValueConverter GetConverter(string key)
        {
            // The direct cast throws InvalidCastException if the resource under the key is not an
            // IValueConverter.
            return (IValueConverter)LookupStaticResource(key);
        }

        private object LookupStaticResource(string key)
        {
            // A key in this view's own Resources overrides the application-level entry of the same
            // key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary's indexer throws if the key is absent there too.
            return Application.Current.Resources[key];
        }
    }
}
