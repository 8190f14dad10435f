/*
 * Builds the item template for a prize list in the NewContests grid. Each prize becomes a centered
 * horizontal row with its amount as colored text beside an image picked from its prize type. The
 * bindings target VirtualContestPrizesDto properties.
 */
using FFImageLoading.Forms;
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public partial class NewContests : Grid
    {
        private DataTemplate CreatePrizeTemplate()
        {
            // The factory runs once per item, so each item gets its own layout, label and image.
            return new DataTemplate(() =>
            {
                // The spacing and image width come from WidthExtension called directly with a null
                // service provider, and the result is cast to double.
                var prizeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Spacing = (double)((IMarkupExtension)new WidthExtension { Parameter = ".5" }).ProvideValue(null)
                };

                var amountLabel = new Label
                {
                    TextColor = Color.FromRgb(197, 124, 186)
                };
                amountLabel.SetBinding(Label.TextProperty, nameof(VirtualContestPrizesDto.Amount));
                prizeLayout.Children.Add(amountLabel);

                object converter;
                // A converter in the grid's own resources wins. The application resources are
                // tried only when it is missing there, and Application.Current may be null.
                if (!Resources.TryGetValue("VirtualRewardImageConverter", out converter))
                {
                    Application.Current?.Resources.TryGetValue("VirtualRewardImageConverter", out converter);
                }

                var prizeImage = new CachedImage
                {
                    WidthRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "3" }).ProvideValue(null)
                };
                // If no converter was found, the as cast yields null and the binding passes
                // PrizeTypeId through unconverted.
                prizeImage.SetBinding(CachedImage.SourceProperty, nameof(VirtualContestPrizesDto.PrizeTypeId), converter: converter as IValueConverter);
                prizeLayout.Children.Add(prizeImage);

                return prizeLayout;
            });
        }
    }
}
