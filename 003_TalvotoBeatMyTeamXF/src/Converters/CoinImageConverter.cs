using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Picture of a shop coin pack, one per pack size: Type2 gives "coinpack2_bg".
    /// </summary>
    public class CoinImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ShopCoinPackType type ? $"coinpack{(int)type}_bg" : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
