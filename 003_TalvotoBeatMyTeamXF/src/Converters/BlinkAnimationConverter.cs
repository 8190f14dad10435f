/*
 * Plays a blink on each binding update. The VisualElement passed as ConverterParameter scales
 * 1.0→0.9→1.0 twice, 250 ms per step, or about one second in all, while Convert returns 1 at once.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class BlinkAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter == null)
            {
                // A missing parameter throws instead of returning a fallback value.
                throw new ArgumentNullException();
            }

            var view = parameter as VisualElement;

            // The scale sequence is not awaited, so Convert returns without waiting for the blink.
            Task.Run(async () =>
            {
                await view.ScaleTo(0.9, 250);
                await view.ScaleTo(1.0, 250);
                await view.ScaleTo(0.9, 250);
                await view.ScaleTo(1.0, 250);
            });

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
