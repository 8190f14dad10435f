/*
 * Builds one row of a winnings list in code: a horizontal, centered stack with an amount label,
 * then a prize image and a translated "GP" label. Both the image and the GP label take their
 * visibility from IsGP; the image goes through the InverseBoolConverter resource, while the label
 * binds it directly.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class DeckTraining : Grid
    {
		/// <summary>
		/// Each call builds a new view tree, and its bindings resolve against whatever binding
		/// context the row is given.
		/// </summary>
		object LoadDataTemplate()
		{
			// The markup extensions are called directly with a null service provider.
			var layout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Spacing = (double) ((IMarkupExtension) new Extensions.WidthExtension {
					Parameter = ".5"
				}).ProvideValue (null)
			};

			var amountLabel = new Label {
				FontSize = (double) ((IMarkupExtension) new Extensions.FixedFontSizeExtension {
					Parameter = 11.0
				}).ProvideValue (null),
				FontFamily = (string) Application.Current.Resources ["MediumFont"],
				TextColor = new Color (0.7686274647712708, 0.7411764860153198, 0.9490196108818054, 1.0)
			};
			amountLabel.SetBinding (Label.TextProperty, "Amount");
			layout.Children.Add (amountLabel);

			var prizeImage = new CachedImage {
				WidthRequest = (double) ((IMarkupExtension) new Extensions.WidthExtension {
					Parameter = "3"
				}).ProvideValue (null)
			};
			// The VirtualRewardImageConverter resource turns PrizeTypeId into the image source.
			prizeImage.SetBinding (CachedImage.SourceProperty, new Binding ("PrizeTypeId",
				converter: (IValueConverter) Application.Current.Resources ["VirtualRewardImageConverter"]));
			prizeImage.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsGP",
				converter: (IValueConverter) Application.Current.Resources ["InverseBoolConverter"]));
			layout.Children.Add (prizeImage);

			var gpLabel = new Label {
				Text = (string) ((IMarkupExtension) new Extensions.TranslationExtension {
					Text = "GP"
				}).ProvideValue (null),
				FontSize = (double) ((IMarkupExtension) new Extensions.FixedFontSizeExtension {
					Parameter = 11.0
				}).ProvideValue (null),
				VerticalOptions = LayoutOptions.End
			};
			gpLabel.SetBinding (VisualElement.IsVisibleProperty, "IsGP");
			layout.Children.Add (gpLabel);

			return layout;
		}
    }
}
