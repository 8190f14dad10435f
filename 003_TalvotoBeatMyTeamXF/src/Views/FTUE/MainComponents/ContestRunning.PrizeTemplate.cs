/*
 * Builds in code the item template for a contest's prize list: a centered horizontal row with a
 * colored label bound to Amount and a cached image whose source is converted from PrizeTypeId.
 * Sizes come from the width markup extension, and the converter is looked up in this grid's
 * resources, then the application's. The nested loader creates rows through the same builder.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.FTUE.MainComponents
{
    [XamlFilePath("Views\\FTUE\\MainComponents\\ContestRunning.xaml")]
    public partial class ContestRunning : Grid
    {
        private DataTemplate CreatePrizeTemplate()
        {
            // The factory runs once per item, so each item gets its own label and image.
            return new DataTemplate(() =>
            {
                var prizeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = ScaledWidth(".5")
                };

                var amountLabel = new Label
                {
                    TextColor = Color.FromRgb(197, 124, 186)
                };
                amountLabel.SetBinding(Label.TextProperty, "Amount");
                prizeLayout.Children.Add(amountLabel);

                var prizeImage = new CachedImage();
                // If neither resource dictionary holds the key, the binding has no converter and
                // receives the raw id.
                prizeImage.SetBinding(CachedImage.SourceProperty,
                    new Binding("PrizeTypeId", converter: FindConverter("VirtualRewardImageConverter")));
                prizeImage.WidthRequest = ScaledWidth("3");
                prizeLayout.Children.Add(prizeImage);

                return prizeLayout;
            });
        }

        /// <summary>
        /// Item loader of the prize stack's template: each item gets the layout CreatePrizeTemplate
        /// builds.
        /// </summary>
        private sealed class PrizeTemplate
        {
            internal object[] parentValues;
            internal ContestRunning root;

            internal object LoadDataTemplate()
            {
                // root must be set before this call; every call builds a new template.
                return root.CreatePrizeTemplate().CreateContent();
            }
        }

        private static double ScaledWidth(string parameter)
        {
            IMarkupExtension extension = new WidthExtension { Parameter = parameter };
            // The extension runs with no service provider, and its result must be a boxed double
            // for this cast.
            return (double)extension.ProvideValue(null);
        }

        private IValueConverter FindConverter(string key)
        {
            // Local resources win over application ones; a found entry that is not a converter
            // yields null instead of falling through.
            if (Resources != null && Resources.TryGetValue(key, out var local))
                return local as IValueConverter;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var shared))
                return shared as IValueConverter;
            return null;
        }
    }
}
