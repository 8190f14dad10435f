/*
 * Slides the first two children of a Grid, passed as the binding parameter, between two positions
 * according to a bool value. It always returns 1 as the binding result.
 */
using System;
using System.Globalization;

using Talvoto.BeatMyTeam.XF.Helpers;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class ToggleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter != null && parameter is Grid)
            {
                var grid = parameter as Grid;
                var mainViewT = grid.Children[0];
                var secondViewT = grid.Children[1];

                // With a Grid parameter, value must be a boxed bool and the grid needs at least
                // two children. True brings the first child home and pushes the second
                // ToScreenWidth(17) to the right. False shifts the first left by that amount and
                // brings the second home. Each TranslateTo runs for 250 ms and is not awaited.
                if ((bool)value)
                {
                    mainViewT.TranslateTo(0, 0, 250);
                    secondViewT.TranslateTo(Converter.ToScreenWidth(17), 0, 250);
                }
                else
                {
                    mainViewT.TranslateTo(-Converter.ToScreenWidth(17), 0, 250);
                    secondViewT.TranslateTo(0, 0, 250);
                }
            }

            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
