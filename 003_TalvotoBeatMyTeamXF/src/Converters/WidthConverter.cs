/*
 * Produces a width from the binding parameter alone; the bound value is ignored.
 */
using Talvoto.BeatMyTeam.XF.Helpers;

using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class WidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is parsed with en-US, so a XAML string such as "12.5" reads as 12.5 on
            // any device, and the result goes through Converter.ToScreenWidth. A null parameter
            // reads as 0.
            return Converter.ToScreenWidth(System.Convert.ToDouble(parameter, new CultureInfo("en-US")));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
