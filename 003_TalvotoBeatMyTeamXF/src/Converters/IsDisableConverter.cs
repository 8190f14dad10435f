using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// A disabled (true) item is dimmed to half opacity. With a view as ConverterParameter (bound to
    /// AutomationId) the view is dimmed and stops taking taps, and the value passes through; without
    /// one the opacity itself is returned.
    /// </summary>
    public class IsDisableConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var disabled = value is bool b && b;
            var opacity = disabled ? 0.5d : 1d;

            if (parameter is VisualElement view)
            {
                view.Opacity = opacity;
                view.IsEnabled = !disabled;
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
