using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Views.Templates;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// One dot of the 10-goal pack from its IsFull: a filled (completed) dot or an empty (active) one.
    /// </summary>
    public class TenGoalMissionContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool isFull && isFull)
            {
                return new CompletedTenGoalPackMission();
            }
            return new ActiveTenGoalPackMission();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
