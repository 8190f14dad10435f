using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Rest of a mission title after its first space ("3 goals" of "Score 3 goals"); empty when the
    /// title has no space. MissionTitleLeftConverter gives the first part.
    /// </summary>
    public class MissionTitleRightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var parts = value.ToString().Split(new[] { ' ' }, 2);
            return parts.Length > 1 ? parts[1] : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
