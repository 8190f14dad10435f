/*
 * Maps a boxed MatchStatus to a bool for bindings. It gives true when the status is one of
 * MATCH_END, HT_END, ET_END or PEN_END, and false for every other status. ConvertBack returns its
 * input unchanged.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MatchStatusIsEndedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var status = (MatchStatus)value;
            // The list is rebuilt on each call, and only membership counts, not order.
            var statuses = new List<MatchStatus>()
            {
                MatchStatus.MATCH_END,
                MatchStatus.HT_END,
                MatchStatus.ET_END,
                MatchStatus.PEN_END,
            };
            if (statuses.Contains(status)) { return true; }
            return false;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
