using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// First part of a mission title, up to its first space ("Score" of "Score 3 goals"); a title
    /// without a space is returned whole. MissionTitleRightConverter gives the rest.
    /// </summary>
    public class MissionTitleLeftConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            return value.ToString().Split(new[] { ' ' }, 2)[0];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
