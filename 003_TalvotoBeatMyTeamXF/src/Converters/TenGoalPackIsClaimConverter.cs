using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.MissionService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Visibility of the 10-goal pack's bottom strip from its mission: the claim button shows once the
    /// mission is completed; with parameter "1" the answer is reversed, so the goal count shows until
    /// then. No mission counts as not completed.
    /// </summary>
    public class TenGoalPackIsClaimConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var isClaim = (value as MissionBindingModel)?.MissionState == MissionStates.Completed;
            return "1".Equals(parameter) ? !isClaim : isClaim;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
