/*
 * Builds, in code, the visual tree for one row of the notification preferences list and returns
 * its root Grid. Each call to LoadDataTemplate creates fresh controls, binds them to the row's
 * item, and sets sizes, fonts, spacing and texts through markup extensions. Every extension value
 * goes through ProvideValue, which gives the extension the target object, the parentValues chain
 * and the target property. The toggle is a tappable Frame holding two stacked grids, one for on
 * and one for off.
 */
using System;
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;

namespace Talvoto.BeatMyTeam.XF.Views
{
	public partial class NotificationPreferences : global::Xamarin.Forms.ContentView
	{

		private sealed partial class PreferenceRowDataTemplate {

			internal object LoadDataTemplate()
			{
				// toggleGrid is created before the name scope so that it can be registered under
				// its name; every other control stays unnamed.
				Grid rootGrid = new Grid();
				Grid toggleGrid = new Grid();

				// The name scope goes on the root, so the name "toggleGrid" resolves only inside
				// this row. Each call to LoadDataTemplate builds its own scope.
				NameScope nameScope = new NameScope();
				NameScope.SetNameScope(rootGrid, nameScope);
				((INameScope)nameScope).RegisterName("toggleGrid", toggleGrid);
				// A freshly created Grid has no StyleId, so here it always receives the registered
				// name.
				if (toggleGrid.StyleId == null) {
					toggleGrid.StyleId = "toggleGrid";
				}

				// The outer rows take their heights from WidthConverter, bound to the whole item
				// with parameters "8" and "5". The middle row is Auto, so it fits the description
				// label.
				RowDefinition topRow = new RowDefinition();
				topRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: GetConverter("WidthConverter", topRow), converterParameter: "8"));
				rootGrid.RowDefinitions.Add(topRow);
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				RowDefinition bottomRow = new RowDefinition();
				bottomRow.SetBinding(RowDefinition.HeightProperty, new Binding(".", converter: GetConverter("WidthConverter", bottomRow), converterParameter: "5"));
				rootGrid.RowDefinitions.Add(bottomRow);
				// The star weights sum to 100, so on a 400-unit-wide row the columns get 60, 240
				// and 100 units before column spacing.
				rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
				rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
				rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

				CachedImage typeImage = new CachedImage();
				// The type icon spans all three rows of column 0 and is centered, so it stays in
				// the middle of the row.
				Grid.SetRowSpan(typeImage, 3);
				// The icon source comes from NotificationTypeId through
				// NotificationImageConverter.
				typeImage.SetBinding(CachedImage.SourceProperty, new Binding("NotificationTypeId", converter: GetConverter("NotificationImageConverter", typeImage)));
				typeImage.VerticalOptions = LayoutOptions.Center;
				typeImage.HorizontalOptions = LayoutOptions.Center;
				typeImage.HeightRequest = GetWidth("7", typeImage, VisualElement.HeightRequestProperty);
				typeImage.WidthRequest = GetWidth("7", typeImage, VisualElement.WidthRequestProperty);
				typeImage.Opacity = 0.5;
				rootGrid.Children.Add(typeImage);

				// The title sits in row 0 of column 1 and is pushed to the bottom of that row,
				// next to the description below it.
				Label titleLabel = new Label();
				Grid.SetColumn(titleLabel, 1);
				titleLabel.SetBinding(Label.TextProperty, new Binding("NotificationTypeTitle"));
				titleLabel.FontSize = GetFontSize(FontSizeType.Large, titleLabel);
				titleLabel.VerticalOptions = LayoutOptions.End;
				rootGrid.Children.Add(titleLabel);

				Label descriptionLabel = new Label();
				// The description's height request is computed from its own text by
				// NotificationsDescHeightConverter, and that sets the Auto middle row.
				descriptionLabel.SetBinding(VisualElement.HeightRequestProperty, new Binding("NotificationTypeDescription", converter: GetConverter("NotificationsDescHeightConverter", descriptionLabel)));
				Grid.SetColumn(descriptionLabel, 1);
				Grid.SetRow(descriptionLabel, 1);
				descriptionLabel.SetBinding(Label.TextProperty, new Binding("NotificationTypeDescription"));
				descriptionLabel.FontSize = GetFontSize(FontSizeType.Small, descriptionLabel);
				descriptionLabel.VerticalOptions = LayoutOptions.Start;
				rootGrid.Children.Add(descriptionLabel);

				// The toggle frame covers rows 0 and 1 of the right column and leaves row 2 to the
				// separator.
				Frame toggleFrame = new Frame();
				Grid.SetRow(toggleFrame, 0);
				Grid.SetRowSpan(toggleFrame, 2);
				Grid.SetColumn(toggleFrame, 2);
				toggleFrame.VerticalOptions = LayoutOptions.Center;
				toggleFrame.HorizontalOptions = LayoutOptions.Center;
				TapGestureRecognizer toggleTap = new TapGestureRecognizer();
				toggleTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ToggleCommand"));
				// The command parameter is bound to "." so ToggleCommand receives this row's item.
				toggleTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
				toggleFrame.GestureRecognizers.Add(toggleTap);

				toggleGrid.WidthRequest = GetWidth("17", toggleGrid, VisualElement.WidthRequestProperty);
				// ToggleConverter turns State into the AutomationId and receives toggleGrid itself
				// as its converter parameter.
				toggleGrid.SetBinding(Element.AutomationIdProperty, new Binding("State", converter: GetConverter("ToggleConverter", toggleGrid), converterParameter: toggleGrid));

				// onGrid and offGrid have no row or column set, so both fill the single cell of
				// toggleGrid and overlap; offGrid is added later and draws on top.
				Grid onGrid = new Grid();
				onGrid.BackgroundColor = new Color(0.054901961237192154, 0.6470588445663452, 0.9529411792755127, 1.0);
				// The two grids start at different horizontal offsets, "0" for onGrid and "-10"
				// for offGrid, each resolved by WidthExtension.
				onGrid.TranslationX = GetWidth("0", onGrid, VisualElement.TranslationXProperty);
				StackLayout onStack = new StackLayout();
				onStack.Orientation = StackOrientation.Horizontal;
				onStack.Spacing = GetWidth("1", onStack, StackLayout.SpacingProperty);
				// The Thickness passed in is handed to ThicknessExtension, and the resolved value
				// becomes the padding.
				onStack.Padding = GetThickness(new Thickness(3.0, 1.5, 1.0, 1.5), onStack);
				CachedImage onIcon = new CachedImage();
				onIcon.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("notification_icon"));
				onIcon.VerticalOptions = LayoutOptions.Center;
				onIcon.HorizontalOptions = LayoutOptions.Center;
				onIcon.WidthRequest = GetWidth("3.5", onIcon, VisualElement.WidthRequestProperty);
				onStack.Children.Add(onIcon);
				Label onLabel = new Label();
				onLabel.Text = GetTranslation("ON_Uppercase", onLabel);
				onLabel.VerticalOptions = LayoutOptions.Center;
				onLabel.HorizontalOptions = LayoutOptions.Center;
				onLabel.FontSize = GetFontSize(FontSizeType.Small, onLabel);
				onStack.Children.Add(onLabel);
				onGrid.Children.Add(onStack);
				Grid onKnob = new Grid();
				onKnob.BackgroundColor = new Color(1.0, 1.0, 1.0, 0.46666666865348816);
				// The on knob is aligned to the right edge of its grid. The off knob uses Start
				// and sits on the left.
				onKnob.HorizontalOptions = LayoutOptions.End;
				onKnob.WidthRequest = GetWidth("1.5", onKnob, VisualElement.WidthRequestProperty);
				onGrid.Children.Add(onKnob);
				toggleGrid.Children.Add(onGrid);

				Grid offGrid = new Grid();
				offGrid.BackgroundColor = new Color(0.8156862854957581, 0.7098039388656616, 0.6823529601097107, 1.0);
				// Apart from its offset, offGrid repeats onGrid's layout with its own color, icon,
				// translated text and smaller spacing.
				offGrid.TranslationX = GetWidth("-10", offGrid, VisualElement.TranslationXProperty);
				StackLayout offStack = new StackLayout();
				offStack.Orientation = StackOrientation.Horizontal;
				offStack.Spacing = GetWidth("0.5", offStack, StackLayout.SpacingProperty);
				offStack.Padding = GetThickness(new Thickness(2.5, 1.5, 1.5, 1.5), offStack);
				CachedImage offIcon = new CachedImage();
				offIcon.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("notification_disabled_icon"));
				offIcon.VerticalOptions = LayoutOptions.Center;
				offIcon.HorizontalOptions = LayoutOptions.Center;
				offIcon.WidthRequest = GetWidth("3.5", offIcon, VisualElement.WidthRequestProperty);
				offStack.Children.Add(offIcon);
				Label offLabel = new Label();
				offLabel.Text = GetTranslation("Notification_OFF", offLabel);
				offLabel.VerticalOptions = LayoutOptions.Center;
				offLabel.HorizontalOptions = LayoutOptions.Center;
				offLabel.FontSize = GetFontSize(FontSizeType.Small, offLabel);
				offStack.Children.Add(offLabel);
				offGrid.Children.Add(offStack);
				Grid offKnob = new Grid();
				offKnob.BackgroundColor = new Color(1.0, 1.0, 1.0, 0.46666666865348816);
				offKnob.HorizontalOptions = LayoutOptions.Start;
				offKnob.WidthRequest = GetWidth("1.5", offKnob, VisualElement.WidthRequestProperty);
				offGrid.Children.Add(offKnob);
				toggleGrid.Children.Add(offGrid);

				toggleFrame.Content = toggleGrid;
				rootGrid.Children.Add(toggleFrame);

				// The separator spans all three columns in row 2 and is aligned to the bottom of
				// that row.
				BoxView separator = new BoxView();
				separator.HeightRequest = GetWidth(".1", separator, VisualElement.HeightRequestProperty);
				separator.Color = new Color(1.0, 1.0, 1.0, 0.46666666865348816);
				Grid.SetColumnSpan(separator, 3);
				Grid.SetRow(separator, 2);
				separator.VerticalOptions = LayoutOptions.End;
				rootGrid.Children.Add(separator);

				return rootGrid;
			}

			/// <summary>
			/// Looks up the converter with StaticResourceExtension. No target property is passed,
			/// so the extension sees only the target object.
			/// </summary>
			private IValueConverter GetConverter(string key, object target)
			{
				return (IValueConverter)ProvideValue(new StaticResourceExtension { Key = key }, target, null);
			}

			/// <summary>
			/// WidthExtension resolves the string parameter against the target property and returns
			/// a double.
			/// </summary>
			private double GetWidth(string parameter, object target, BindableProperty property)
			{
				return (double)ProvideValue(new WidthExtension { Parameter = parameter }, target, property);
			}

			private double GetFontSize(FontSizeType parameter, Label target)
			{
				return (double)ProvideValue(new FontSizeExtension { Parameter = parameter }, target, Label.FontSizeProperty);
			}

			private Thickness GetThickness(Thickness parameter, Layout target)
			{
				return (Thickness)ProvideValue(new ThicknessExtension { Parameter = parameter }, target, Xamarin.Forms.Layout.PaddingProperty);
			}

			private string GetTranslation(string text, Label target)
			{
				return (string)ProvideValue(new TranslationExtension { Text = text }, target, Label.TextProperty);
			}

			/// <summary>
			/// Each call builds a new service provider. The parents array lists target first, then
			/// every entry of parentValues in order. For example, two entries in parentValues give
			/// an array of three.
			/// </summary>
			private object ProvideValue(IMarkupExtension extension, object target, object property)
			{
				object[] parents = new object[parentValues.Length + 1];
				parents[0] = target;
				Array.Copy(parentValues, 0, parents, 1, parentValues.Length);
				XamlServiceProvider serviceProvider = new XamlServiceProvider();
				// IProvideValueTarget is the only service registered, so an extension can only
				// learn the target object, its parents and the property being set.
				serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(parents, property, null));
				return extension.ProvideValue(serviceProvider);
			}
		}
	}
}
