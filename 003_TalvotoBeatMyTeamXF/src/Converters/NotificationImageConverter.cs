/*
 * Builds an icon resource name from a notification type's numeric value, so each type needs a
 * matching image asset.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.API.DTOs.CoreService.Enums;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class NotificationImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var notificationType = (NotificationType)value;

            // For example, a type whose value is 3 gives notification_icon_3.
            return $"notification_icon_{(int)notificationType}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
