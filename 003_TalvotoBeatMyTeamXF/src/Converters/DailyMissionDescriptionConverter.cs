using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Description line of a mission (the mission itself is bound): its translated Description with
    /// the mission's goal put in for {0}, e.g. "Score {0} goals" and a goal of 3 give "Score 3 goals".
    /// No mission or no description gives null.
    /// </summary>
    public class DailyMissionDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var mission = value as MissionBindingModel;
            var description = Translations.Get(mission?.Description);
            if (description == null)
            {
                return null;
            }
            return string.Format(description, mission.TargetGoal);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
