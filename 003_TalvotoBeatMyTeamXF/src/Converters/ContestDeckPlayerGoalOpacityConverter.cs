using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// A player without goal points in the contest (null or 0) is dimmed.
    /// </summary>
    public class ContestDeckPlayerGoalOpacityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double goalPoints && goalPoints > 0 ? 1d : 0.5d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
