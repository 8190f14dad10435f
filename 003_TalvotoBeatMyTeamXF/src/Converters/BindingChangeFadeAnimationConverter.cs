/*
 * Turns each binding update into a fade-in. Convert sets the VisualElement given as
 * ConverterParameter to opacity 0, starts a 250 ms fade to 1, and ignores the bound value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class BindingChangeFadeAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no parameter it returns 0 instead of 1.
            if(parameter == null)
            {
                return 0;
            }

            (parameter as VisualElement).Opacity = 0;

            (parameter as VisualElement).FadeTo(1, 250, Easing.CubicOut);

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
