/*
 * Yields true only when the bound MatchStatus is INPROGRESS, so a binding can react to a running
 * match; ConvertBack passes the value through unchanged.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MatchStatusIsRunningConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed MatchStatus, because this is an unboxing cast.
            var status = (MatchStatus)value;
            return status == MatchStatus.INPROGRESS;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
