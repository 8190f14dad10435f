/*
 * Rotates an image to match a bool. The bound value picks the target angle for the CachedImage
 * passed as ConverterParameter, and the bool passes through unchanged; a null value or parameter
 * returns null.
 */
using FFImageLoading.Forms;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class CollapseArrowRotationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as CachedImage;

            // true turns the image back to 0°, and false turns it to 180°, each over 250 ms from
            // its current rotation.
            if ((bool)value)
            {
                view.RotateTo(0, 250);
            }
            else
            {
                view.RotateTo(180, 250);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
