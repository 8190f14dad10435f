/*
 * Maps a bound ContestEventType to the icon resource of an event log row and lets related events
 * share an icon. ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.Enumerations;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Icon of a contest event row, the same icons ContestEvent sets for each event type; other types
    /// have none.
    /// </summary>
    public class ContestEventTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast to ContestEventType? sends null and values that are not this enum to the
            // default branch instead of throwing.
            switch (value as ContestEventType?)
            {
                // Contest and match ends share the finish icon, and their starts share the clock
                // icon below.
                case ContestEventType.ContestFinished:
                case ContestEventType.MatchFinished:
                    return "log_icon_finish";
                case ContestEventType.ContestStarted:
                case ContestEventType.MatchStarted:
                    return "log_icon_clock";
                case ContestEventType.Goal:
                    return "log_icon_goals";
                case ContestEventType.PlayerIn:
                    return "log_icon_subin";
                case ContestEventType.PlayerOut:
                    return "log_icon_subout";
                // All three card events share one icon, so only the row's caption tells red,
                // yellow and second yellow apart.
                case ContestEventType.PlayerRedCard:
                case ContestEventType.PlayerYellowCard:
                case ContestEventType.PlayerYellowToRedCard:
                    return "log_icon_cards";
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
