/*
 * Turns a TimeSpan into a short duration text with a single unit looked up through Translations,
 * choosing seconds, minute, minutes, hour or hours by size. Null gives null.
 */
using Talvoto.BeatMyTeam.XF.Helpers;

using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class VirtualDurationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            // Only a boxed TimeSpan is accepted; another type throws InvalidCastException.
            var ts = (TimeSpan)value;

            // Checks run from the smallest range to the largest, and each shows one component of
            // the TimeSpan, dropping the rest. For example, 45 s gives 45 with SECONDS, 90 s gives
            // 1 with MINUTE, 5 min gives 5 with MINUTES and 150 min gives 2 with HOURS.
            if (ts < TimeSpan.FromMinutes(1))
            {
                return string.Format("{0} {1}", ts.Seconds, Translations.Get("SECONDS"));
            }

            if (ts == TimeSpan.FromMinutes(1) || ts < TimeSpan.FromMinutes(2))
            {
                return string.Format("{0} {1}", ts.Minutes, Translations.Get("MINUTE"));
            }

            if (ts >= TimeSpan.FromMinutes(2) && ts < TimeSpan.FromHours(1))
            {
                return string.Format("{0} {1}", ts.Minutes, Translations.Get("MINUTES"));
            }

            if (ts == TimeSpan.FromHours(1) || ts < TimeSpan.FromHours(2))
            {
                return string.Format("{0} {1}", ts.Hours, Translations.Get("HOUR"));
            }

            if (ts >= TimeSpan.FromHours(2))
            {
                return string.Format("{0} {1}", ts.Hours, Translations.Get("HOURS"));
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
