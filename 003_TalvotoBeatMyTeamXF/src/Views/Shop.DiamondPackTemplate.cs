/*
 * Builds, in code, the view tree for one diamond pack card in the shop: a three-row tapping grid
 * with artwork, a quantity caption, an action row and a discount badge. Every dynamic part is a
 * binding by property name, so one view-model set as the BindingContext drives the whole card. The
 * IsAds and IsLocked flags decide which overlapping row-2 pieces are visible. The two static
 * helpers at the end supply every markup-extension value and application resource that the builder
 * needs.
 */
namespace Talvoto.BeatMyTeam.XF.Views
{
	using System;
	using System.Runtime.CompilerServices;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;
	using Talvoto.BeatMyTeam.XF.Extensions;

	public partial class Shop : Xamarin.Forms.Grid
	{
		private sealed partial class DiamondPackDataTemplate
		{
			/// <summary>
			/// Creates a new, unshared tree on each call and returns the outer StackLayout, typed
			/// as object. Because children that share a grid cell are drawn in the order they are
			/// added, the order of the Add calls below sets the layering.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Xamarin.Forms.StackLayout root = new Xamarin.Forms.StackLayout();

				Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid card = new Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid();
				// The tap animation and the TappedCommand binding sit on the card itself, so a tap
				// anywhere on it, badge and overlay included, goes to the bound command.
				card.SetValue(Talvoto.BeatMyTeam.XF.Controls.CustomMrGrid.IsTappedAnimationProperty, true);
				card.SetBinding(MR.Gestures.Grid.TappedCommandProperty, new Binding("TappedCommand"));
				card.RowSpacing = 0d;
				// The card's height comes from the width extension with "45" rather than from its
				// content, so the star rows below divide a fixed height.
				card.HeightRequest = (double)ProvideExtensionValue(new WidthExtension { Parameter = "45" });
				// The star weights 65, 17 and 18 add up to 100, so with RowSpacing 0 a card 200
				// units tall gets rows of 130, 34 and 36.
				card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(65, GridUnitType.Star) });
				card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(17, GridUnitType.Star) });
				card.RowDefinitions.Add(new RowDefinition { Height = new GridLength(18, GridUnitType.Star) });

				// This background image, the diamond image and the discount badge set no Grid.Row,
				// so they fall in row 0 by the Grid default.
				FFImageLoading.Forms.CachedImage backgroundImage = new FFImageLoading.Forms.CachedImage();
				backgroundImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("diamondpack_bg"));
				backgroundImage.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
				card.Children.Add(backgroundImage);

				FFImageLoading.Forms.CachedImage diamondImage = new FFImageLoading.Forms.CachedImage();
				// The image source is whatever the DiamondImageConverter resource returns for the
				// bound Type value.
				diamondImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding("Type", converter: (IValueConverter)FindResource("DiamondImageConverter")));
				diamondImage.WidthRequest = (double)ProvideExtensionValue(new WidthExtension { Parameter = "25" });
				diamondImage.HeightRequest = (double)ProvideExtensionValue(new WidthExtension { Parameter = "25" });
				diamondImage.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				diamondImage.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				card.Children.Add(diamondImage);

				// The quantity strip sits behind the label added after it, because both share row
				// 1 and the strip is added first.
				FFImageLoading.Forms.CachedImage quantityBackground = new FFImageLoading.Forms.CachedImage();
				quantityBackground.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
				quantityBackground.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("shopitem_quantity_bg"));
				quantityBackground.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
				card.Children.Add(quantityBackground);

				Xamarin.Forms.Label quantityLabel = new Xamarin.Forms.Label();
				quantityLabel.SetValue(Xamarin.Forms.Grid.RowProperty, 1);
				quantityLabel.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				quantityLabel.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				Xamarin.Forms.FormattedString quantityText = new Xamarin.Forms.FormattedString();
				Xamarin.Forms.Span quantitySpan = new Xamarin.Forms.Span();
				// The converter runs first and StringFormat is applied to its result, so a
				// converted "500" is shown as "+ 500".
				quantitySpan.SetBinding(Xamarin.Forms.Span.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("TextQuantityFormattedConverters"), stringFormat: "+ {0}"));
				quantitySpan.FontSize = (double)ProvideExtensionValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
				quantitySpan.FontFamily = (string)FindResource("SemiBoldFont");
				quantitySpan.TextColor = Xamarin.Forms.Color.FromRgba(255, 234, 96, 255);
				quantityText.Spans.Add(quantitySpan);
				Xamarin.Forms.Span quantitySpace = new Xamarin.Forms.Span();
				quantitySpace.SetValue(Xamarin.Forms.Span.TextProperty, " ");
				quantityText.Spans.Add(quantitySpace);
				Xamarin.Forms.Span diamondsSpan = new Xamarin.Forms.Span();
				// The word after the amount comes from the translation extension, so it is fixed
				// when the template is built and does not follow the binding context.
				diamondsSpan.Text = (string)ProvideExtensionValue(new TranslationExtension { Text = "DIAMONDS" });
				diamondsSpan.FontSize = (double)ProvideExtensionValue(new FontSizeExtension { Parameter = FontSizeType.Small });
				diamondsSpan.FontFamily = (string)FindResource("RegularFont");
				diamondsSpan.TextColor = Xamarin.Forms.Color.FromRgba(212, 235, 241, 255);
				quantityText.Spans.Add(diamondsSpan);
				quantityLabel.SetValue(Xamarin.Forms.Label.FormattedTextProperty, quantityText);
				card.Children.Add(quantityLabel);

				// Which of these two row-2 buttons shows depends on IsAds: this one binds it
				// through the InverseBoolConverter resource, and the next binds it directly. Scale
				// 1.05 enlarges each drawing without changing the space layout gives it.
				FFImageLoading.Forms.CachedImage buyButton = new FFImageLoading.Forms.CachedImage();
				buyButton.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				buyButton.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("button_shop_blue"));
				buyButton.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
				buyButton.SetValue(Xamarin.Forms.VisualElement.ScaleProperty, 1.05);
				buyButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsAds", converter: (IValueConverter)FindResource("InverseBoolConverter")));
				card.Children.Add(buyButton);

				FFImageLoading.Forms.CachedImage adsButton = new FFImageLoading.Forms.CachedImage();
				adsButton.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				adsButton.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("button_ads_green"));
				adsButton.SetValue(FFImageLoading.Forms.CachedImage.AspectProperty, Xamarin.Forms.Aspect.AspectFill);
				adsButton.SetValue(Xamarin.Forms.VisualElement.ScaleProperty, 1.05);
				adsButton.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsAds"));
				card.Children.Add(adsButton);

				// The price grid uses the same IsAds binding and converter as the first button, so
				// the price appears together with that button.
				Xamarin.Forms.Grid priceGrid = new Xamarin.Forms.Grid();
				priceGrid.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				priceGrid.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				priceGrid.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "-0.75" });
				priceGrid.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				priceGrid.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsAds", converter: (IValueConverter)FindResource("InverseBoolConverter")));
				Xamarin.Forms.Label priceLabel = new Xamarin.Forms.Label();
				priceLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("PurchasePriceAmount"));
				priceLabel.FontFamily = (string)FindResource("SemiBoldFont");
				priceLabel.FontSize = (double)ProvideExtensionValue(new FontSizeExtension { Parameter = FontSizeType.Medium });
				priceLabel.TextColor = Xamarin.Forms.Color.FromRgba(194, 238, 255, 255);
				priceLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
				priceLabel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
				// The two TranslationY shifts, one on the grid and one on the label, nudge the
				// price after layout and take no extra space.
				priceLabel.TranslationY = (double)ProvideExtensionValue(new HeightExtension { Parameter = -0.25 });
				priceGrid.Children.Add(priceLabel);
				card.Children.Add(priceGrid);

				// The ads content needs two conditions: the outer grid follows IsLocked through
				// the converter, and the inner row shows only when IsAds is true.
				Xamarin.Forms.Grid adsGrid = new Xamarin.Forms.Grid();
				adsGrid.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				adsGrid.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsLocked", converter: (IValueConverter)FindResource("InverseBoolConverter")));
				Xamarin.Forms.StackLayout adsLayout = new Xamarin.Forms.StackLayout();
				adsLayout.Spacing = (double)ProvideExtensionValue(new WidthExtension { Parameter = "1" });
				adsLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
				adsLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				adsLayout.Margin = (Xamarin.Forms.Thickness)ProvideExtensionValue(new ThicknessExtension { Parameter = new Xamarin.Forms.Thickness(2d, 0d, 1d, 0d) });
				adsLayout.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "-0.5" });
				adsLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				adsLayout.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsAds"));
				FFImageLoading.Forms.CachedImage adsIcon = new FFImageLoading.Forms.CachedImage();
				adsIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("icon_ads"));
				adsIcon.WidthRequest = (double)ProvideExtensionValue(new WidthExtension { Parameter = "4" });
				adsLayout.Children.Add(adsIcon);
				Xamarin.Forms.Label adsLabel = new Xamarin.Forms.Label();
				adsLabel.Text = (string)ProvideExtensionValue(new TranslationExtension { Text = "GET NOW!" });
				// A fixed font size of 11 is used here instead of the Small or Medium kinds used
				// for the other captions.
				adsLabel.FontSize = (double)ProvideExtensionValue(new FixedFontSizeExtension { Parameter = 11d });
				adsLabel.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
				adsLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.CenterAndExpand;
				adsLabel.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "-0.25" });
				adsLayout.Children.Add(adsLabel);
				adsGrid.Children.Add(adsLayout);
				card.Children.Add(adsGrid);

				// This row binds IsLocked directly and shows the text NEXT plus the bound
				// TimeRemaining in the same row-2 cell as the buttons.
				Xamarin.Forms.StackLayout lockedLayout = new Xamarin.Forms.StackLayout();
				lockedLayout.Spacing = (double)ProvideExtensionValue(new WidthExtension { Parameter = "1" });
				lockedLayout.SetValue(Xamarin.Forms.Grid.RowProperty, 2);
				lockedLayout.SetValue(Xamarin.Forms.StackLayout.OrientationProperty, Xamarin.Forms.StackOrientation.Horizontal);
				lockedLayout.SetValue(Xamarin.Forms.View.HorizontalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				lockedLayout.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "-0.75" });
				lockedLayout.SetValue(Xamarin.Forms.View.VerticalOptionsProperty, Xamarin.Forms.LayoutOptions.Center);
				lockedLayout.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsLocked"));
				FFImageLoading.Forms.CachedImage lockedIcon = new FFImageLoading.Forms.CachedImage();
				lockedIcon.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("icon_ads"));
				lockedIcon.WidthRequest = (double)ProvideExtensionValue(new WidthExtension { Parameter = "4" });
				lockedLayout.Children.Add(lockedIcon);
				Xamarin.Forms.Label lockedLabel = new Xamarin.Forms.Label();
				lockedLabel.FontSize = (double)ProvideExtensionValue(new FixedFontSizeExtension { Parameter = 14d });
				lockedLabel.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "-0.25" });
				Xamarin.Forms.FormattedString lockedText = new Xamarin.Forms.FormattedString();
				Xamarin.Forms.Span nextSpan = new Xamarin.Forms.Span();
				nextSpan.Text = (string)ProvideExtensionValue(new TranslationExtension { Text = "NEXT" });
				lockedText.Spans.Add(nextSpan);
				Xamarin.Forms.Span nextSpace = new Xamarin.Forms.Span();
				nextSpace.SetValue(Xamarin.Forms.Span.TextProperty, " ");
				lockedText.Spans.Add(nextSpace);
				Xamarin.Forms.Span timeRemainingSpan = new Xamarin.Forms.Span();
				// TimeRemaining is bound as given, with no converter or format, so the view-model
				// must supply display-ready text.
				timeRemainingSpan.SetBinding(Xamarin.Forms.Span.TextProperty, new Binding("TimeRemaining"));
				lockedText.Spans.Add(timeRemainingSpan);
				lockedLabel.SetValue(Xamarin.Forms.Label.FormattedTextProperty, lockedText);
				lockedLayout.Children.Add(lockedLabel);
				card.Children.Add(lockedLayout);

				Xamarin.Forms.Frame lockedOverlay = new Xamarin.Forms.Frame();
				// The integer overload scales each channel by 255, so an alpha of 102 gives a
				// black wash at 40 percent opacity.
				lockedOverlay.SetValue(Xamarin.Forms.VisualElement.BackgroundColorProperty, Xamarin.Forms.Color.FromRgba(0, 0, 0, 102));
				lockedOverlay.CornerRadius = (float)ProvideExtensionValue(new FloatExtension { Parameter = "1" });
				// A RowSpan of 2 starting at the default row 0 covers the artwork and quantity
				// rows but leaves row 2 uncovered.
				lockedOverlay.SetValue(Xamarin.Forms.Grid.RowSpanProperty, 2);
				lockedOverlay.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("IsLocked"));
				card.Children.Add(lockedOverlay);

				Xamarin.Forms.Frame discountFrame = new Xamarin.Forms.Frame();
				// The badge is shown or hidden according to what the IsZeroBoolConverter resource
				// returns for the bound Discount value.
				discountFrame.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("Discount", converter: (IValueConverter)FindResource("IsZeroBoolConverter")));
				discountFrame.VerticalOptions = Xamarin.Forms.LayoutOptions.Start;
				// The badge is placed at the top of row 0, turned 45 degrees clockwise around its
				// centre, and then shifted by the two translations. None of these transforms
				// changes the space layout reserves for it.
				discountFrame.Rotation = 45d;
				discountFrame.TranslationY = (double)ProvideExtensionValue(new WidthExtension { Parameter = "4" });
				discountFrame.TranslationX = (double)ProvideExtensionValue(new WidthExtension { Parameter = "8" });
				discountFrame.Margin = (Xamarin.Forms.Thickness)ProvideExtensionValue(new ThicknessExtension { Parameter = new Xamarin.Forms.Thickness(0.5, 0d) });
				discountFrame.CornerRadius = (float)ProvideExtensionValue(new FloatExtension { Parameter = "1" });
				discountFrame.Padding = (Xamarin.Forms.Thickness)ProvideExtensionValue(new ThicknessExtension { Parameter = new Xamarin.Forms.Thickness(1d) });
				Xamarin.Forms.LinearGradientBrush discountBrush = new Xamarin.Forms.LinearGradientBrush();
				// Both points have y = 1, so the gradient runs horizontally from left to right.
				discountBrush.StartPoint = new Xamarin.Forms.Point(0, 1);
				discountBrush.EndPoint = new Xamarin.Forms.Point(1, 1);
				Xamarin.Forms.GradientStop startStop = new Xamarin.Forms.GradientStop();
				startStop.Color = Xamarin.Forms.Color.FromRgba(227, 62, 42, 255);
				// Because the first stop is at 0.1, the leftmost tenth is solid in the first
				// colour, which then blends into the second colour at the right edge.
				startStop.Offset = 0.1f;
				discountBrush.GradientStops.Add(startStop);
				Xamarin.Forms.GradientStop endStop = new Xamarin.Forms.GradientStop();
				endStop.Color = Xamarin.Forms.Color.FromRgba(171, 44, 29, 255);
				endStop.Offset = 1f;
				discountBrush.GradientStops.Add(endStop);
				discountFrame.Background = discountBrush;
				Xamarin.Forms.Label discountLabel = new Xamarin.Forms.Label();
				// DiscountText is read one way only, so the badge text tracks the view-model and
				// never writes back.
				discountLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("DiscountText", BindingMode.OneWay));
				discountLabel.VerticalOptions = Xamarin.Forms.LayoutOptions.Center;
				discountLabel.HorizontalOptions = Xamarin.Forms.LayoutOptions.Center;
				discountLabel.FontFamily = (string)FindResource("ExtraBoldFont");
				discountFrame.Content = discountLabel;
				card.Children.Add(discountFrame);

				// Added last to the card, the badge draws above the overlay and every other row-0
				// child.
				root.Children.Add(card);
				return root;
			}

			/// <summary>
			/// The extension receives a null service provider, so any extension passed here must
			/// work without one. The callers then unbox the result with exact casts, such as
			/// (double), which throw InvalidCastException if the boxed type differs.
			/// </summary>
			private static object ProvideExtensionValue(IMarkupExtension extension)
			{
				return extension.ProvideValue(null);
			}

			private static object FindResource(string key)
			{
				// Lookups go only to the application-level dictionary, not to page or element
				// resources. A missing key makes the ResourceDictionary indexer throw
				// KeyNotFoundException, and a null Application.Current throws
				// NullReferenceException.
				return Application.Current.Resources[key];
			}
		}
	}
}
