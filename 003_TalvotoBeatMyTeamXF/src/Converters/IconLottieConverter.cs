/*
 * Starts the Lottie animation on the AnimationView passed as ConverterParameter when the bound
 * bool is true. false does nothing, and a null value or parameter returns null.
 */
using Lottie.Forms;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class IconLottieConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as AnimationView;

            if ((bool)value)
            {
                view.IsPlaying = true;
                view.Play();
            }

            // Any non-null input yields 1, whatever the bool.
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
