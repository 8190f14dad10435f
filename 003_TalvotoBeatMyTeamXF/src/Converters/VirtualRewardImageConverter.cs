using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Icon of a contest reward from its prize type id (a number or its text): coins or diamonds. Goal
    /// points (and anything else) have no icon; their caption is shown instead.
    /// </summary>
    public class VirtualRewardImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!long.TryParse(string.Format(CultureInfo.InvariantCulture, "{0}", value), out var prizeTypeId))
                return null;

            switch ((PrizeType)prizeTypeId)
            {
                case PrizeType.Sc:
                    return "icon_coins";

                case PrizeType.Hc:
                    return "icon_diamond";

                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
