/*
 * Estimates a notification description's height from its text length, in units of
 * Converter.ToScreenWidth(4).
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class NotificationsDescHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var lineCount = value.ToString().Length / 40; // 40 symbols in 1 line

            // Integer division gives one base unit plus one per full 40 characters: 95 characters
            // give lineCount 2, so three units, and text under 40 characters gets one unit.
            return Converter.ToScreenWidth(4) + Converter.ToScreenWidth(4) * lineCount;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
