using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Scales the view passed as ConverterParameter (bound to AutomationId) up while the value is true
    /// and back to normal size when it is false; the value passes through. Also serves the
    /// WeekDayScaleConverter key.
    /// </summary>
    public class IsScaleActiveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is VisualElement view)
            {
                view.ScaleTo(value is bool active && active ? 1.1d : 1d, 250);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
