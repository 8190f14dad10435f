using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Active items show at full opacity and inactive ones at half. With a view as ConverterParameter
    /// (bound to AutomationId) the view is faded and the value passes through; without one the opacity
    /// itself is returned. Also serves the IsActiveOpacityConverter key.
    /// </summary>
    public class IsActiveConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var opacity = value is bool active && active ? 1d : 0.5d;

            if (parameter is VisualElement view)
            {
                view.FadeTo(opacity, 250);
                return value;
            }

            return opacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
