/*
 * Sets looping on the AnimationView passed as ConverterParameter from the bound bool and returns
 * the bool unchanged. A null value or parameter returns null.
 */
using Lottie.Forms;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class LottieLoopAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as AnimationView;

            // true turns looping on and calls Play. false clears Loop and does not call Play.
            if ((bool)value)
            {
                view.IsPlaying = true;
                view.Loop = true;
                view.Play();
            }
            else
            {
                view.IsPlaying = true;
                view.Loop = false;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
