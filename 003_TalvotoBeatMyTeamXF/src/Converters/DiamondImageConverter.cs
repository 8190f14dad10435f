using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Picture of a shop diamond pack, one per pack size: Type2 gives "diamondpack2_bg".
    /// </summary>
    public class DiamondImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ShopDiamondPackType type ? $"diamondpack{(int)type}_bg" : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
