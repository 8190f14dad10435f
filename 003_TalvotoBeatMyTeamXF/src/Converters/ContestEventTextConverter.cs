/*
 * Turns a bound ContestEventType into a fixed English caption for an event log row. The texts are
 * literal strings, not Translations lookups, and ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.Enumerations;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Caption of a contest event row, the same texts ContestEvent sets for each event type; other
    /// types have none.
    /// </summary>
    public class ContestEventTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as-cast to a nullable enum sends null and values of any other type to the
            // default branch, so a wrong binding gives no caption instead of an invalid cast.
            switch (value as ContestEventType?)
            {
                case ContestEventType.ContestFinished: return "CONTEST FINISHED";
                case ContestEventType.ContestStarted: return "CONTEST STARTED";
                case ContestEventType.MatchFinished: return "MATCH FINISHED";
                case ContestEventType.MatchStarted: return "MATCH STARTED";
                // Goal is the only mixed-case caption; all the others are upper case.
                case ContestEventType.Goal: return "Goal!";
                case ContestEventType.PlayerIn: return "SUBSTITUTION IN";
                case ContestEventType.PlayerOut: return "SUBSTITUTION OUT";
                case ContestEventType.PlayerRedCard: return "RED CARD";
                case ContestEventType.PlayerYellowCard: return "YELLOW CARD";
                case ContestEventType.PlayerYellowToRedCard: return "SECOND YELLOW CARD";
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
