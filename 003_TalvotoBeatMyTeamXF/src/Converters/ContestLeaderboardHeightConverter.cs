using System;
using System.Globalization;
using System.Collections;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Height of a leaderboard list: one 10-unit row (scaled to the screen width) per entry.
    /// </summary>
    public class ContestLeaderboardHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ICollection rows ? rows.Count * Converter.ToScreenWidth(10) : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
