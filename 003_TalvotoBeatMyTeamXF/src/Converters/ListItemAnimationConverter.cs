/*
 * Staggers a fade-in over the children of the RepeatableWrapLayout passed as ConverterParameter
 * whenever the binding updates. It ignores the bound value and returns 1.
 */
using AiForms.Layouts;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class ListItemAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(parameter == null)
            {
                return null;
            }

            var list = parameter as RepeatableWrapLayout;

            foreach (var item in list.Children)
            {
                // The item's position sets its delay at 75 ms per index, so index 3 starts 225 ms
                // in, and each fade takes 250 ms.
                var index = list.Children.IndexOf(item);

                // Opacity is zeroed before the delayed fade is queued, so no item shows early.
                item.Opacity = 0;

                Task.Run(async () =>
                {
                    await Task.Delay(75 * index);
                    await item.FadeTo(1, 250);
                });
            }

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
