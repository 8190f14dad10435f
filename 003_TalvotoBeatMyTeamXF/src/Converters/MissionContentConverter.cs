/*
 * Picks the view template for a mission from its MissionStates value: MissionContentConverter
 * serves regular missions and DailyMissionContentConverter serves daily ones, each with an Active,
 * a Completed and a Claimed template. A new view instance is built on every call, a null value
 * yields null, and ConvertBack returns its input.
 */
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.XF.Views.Templates;
using Talvoto.BeatMyTeam.XF.Views.Templates.Missions;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MissionContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // The value must be a boxed MissionStates, because this is an unboxing cast.
            var missionStates = (MissionStates)value;
            switch (missionStates)
            {
                case MissionStates.Active:
                    return new ActiveMission();
                case MissionStates.Completed:
                    return new CompletedMission();
                case MissionStates.Claimed:
                    return new ClaimedMission();
                // Any state other than the three handled ones falls back to the active template
                // instead of failing.
                default:
                    return new ActiveMission();
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
    public class DailyMissionContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // The daily templates use the same mapping as above. The case order differs, but each
            // state still gets its own template, and unknown states fall back to
            // ActiveDailyMission.
            var missionStates = (MissionStates)value;
            switch (missionStates)
            {
                case MissionStates.Active:
                    return new ActiveDailyMission();
                case MissionStates.Claimed:
                    return new ClaimedDailyMission();
                case MissionStates.Completed:
                    return new CompletedDailyMission();
                default:
                    return new ActiveDailyMission();
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
