/*
 * Formats a bound DateTime as an upper-cased month-and-day header with Settings.DateTimeCulture,
 * ignoring the culture the binding passes in.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The contest start day for a list header, e.g. "MAR 05".
    /// </summary>
    public class ConsterHeaderDateTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Month names come from Settings.DateTimeCulture, but ToUpper uses the current
            // culture. Input that is not a DateTime gives null.
            return value is DateTime date ? date.ToString("MMM dd", Settings.DateTimeCulture).ToUpper() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
