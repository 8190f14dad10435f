/*
 * Animates the width of the view passed as the binding parameter whenever the bound value changes,
 * and returns 0 as the binding result. A null value skips the animation and yields null.
 */
using Talvoto.BeatMyTeam.XF.Helpers;

using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class JoinVirtualTimerConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var box = parameter as VisualElement;

            double end = Converter.ToScreenWidth(90);
            var animation = new Animation();
            // Value must be a boxed double fraction and the parameter a VisualElement. For
            // example, 0.5 grows WidthRequest from its current size to half of ToScreenWidth(90),
            // with CubicIn easing over 1500 ms.
            animation.Add(0, 1, new Animation((v) => { box.WidthRequest = v; }, box.WidthRequest, end * (double)value));
            animation.Commit(box, "CA", rate: 16, length: 1500, Easing.CubicIn);

            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
