using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Fades the view passed as ConverterParameter (bound to AutomationId) to half opacity while it is
    /// loading and back to full when done; the value passes through.
    /// </summary>
    public class IsLoadingAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is VisualElement view)
            {
                view.FadeTo(value is bool loading && loading ? 0.5d : 1d, 250);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
