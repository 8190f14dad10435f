using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Picture of a prize in a bundle: the coin and diamond pack pictures for coins and diamonds, the
    /// goal points card for GP, and for packs the pack's own background ("toppack_bg" for TopPack).
    /// </summary>
    public class BundlesContentImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is PrizeType type))
                return null;

            switch (type)
            {
                case PrizeType.Sc:
                    return "coinpack3_bg";

                case PrizeType.Hc:
                    return "diamondpack2_bg";

                case PrizeType.Gp:
                    return "gps_card";

                default:
                    return type.ToString().ToLowerInvariant() + "_bg";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
