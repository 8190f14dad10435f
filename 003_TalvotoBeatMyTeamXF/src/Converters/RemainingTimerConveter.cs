using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Formats the time left as hh:mm:ss, the way the start countdowns are shown; days are left to the
    /// separate day caption.
    /// </summary>
    public class RemainingTimerConveter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is TimeSpan timeLeft))
                return null;

            return timeLeft.ToString(@"hh\:mm\:ss", Settings.DateTimeCulture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
