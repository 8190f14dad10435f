using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// True once a contest's combination has started (Ongoing) or ended (Ended), the two states the
    /// join screen sets when the contest starts and ends; false before, and for no status.
    /// </summary>
    public class CombinationIsStartedEndedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is CombinationStatus status
                && (status == CombinationStatus.Ongoing || status == CombinationStatus.Ended);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
