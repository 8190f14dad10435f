/*
 * Tests a bound MatchStatus against SCHEDULED, with the converter parameter acting as an inversion
 * switch; ConvertBack returns its input.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MatchStatusIsScheduledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = (MatchStatus)value;
            // With no parameter the result is true for SCHEDULED. Any non-null parameter, whatever
            // its value, flips the result, so SCHEDULED gives false and every other status gives
            // true.
            if (parameter == null)
            {
                return status == MatchStatus.SCHEDULED;
            }
            return status != MatchStatus.SCHEDULED;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
