/*
 * Formats a bound DateTime as a 24-hour hours-and-minutes header with Settings.DateTimeCulture,
 * ignoring the culture the binding passes in.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The contest start time for a list header, e.g. "18:30".
    /// </summary>
    public class ConsterHeaderTimeTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // HH gives zero-padded 24-hour hours, so 6:05 pm shows as 18:05. The colon is that
            // culture's time separator. Input that is not a DateTime gives null.
            return value is DateTime date ? date.ToString("HH:mm", Settings.DateTimeCulture) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
