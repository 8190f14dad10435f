/*
 * Runs a staged reveal of the Grid passed as ConverterParameter when the bound bool is true, and
 * hides the grid when it is false. Each child is expected to be a StackLayout whose first element
 * is a BoxView bar and whose second is a Frame. The bars grow one after another to rising heights,
 * and then a CustomImage named "image" scales to 1. Convert returns false on every path.
 */
using Talvoto.BeatMyTeam.XF.Controls;
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class FTUETrainingAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
            {
                return false;
            }

            var training = parameter as Grid;

            // Target height of the first bar before screen scaling. It grows by 10 per child, so
            // three children reach 15, 25 and 35.
            var firstHeight = 15;

            if ((bool)value)
            {
                training.IsVisible = true;

                Task.Factory.StartNew(async () =>
                {
                    foreach (var child in training.Children)
                    {
                        var stackLayout = child as StackLayout;

                        var box = stackLayout.Children[0] as BoxView;

                        // The loop stops at the first child whose first element is not a BoxView,
                        // so later children are not animated.
                        if (box == null)
                        {
                            break;
                        }

                        var frame = stackLayout.Children[1] as Frame;

                        // In 1500 ms, the bar grows from 0 during the first 75% (1125 ms) and the
                        // frame scales from 0 to 1 during the rest.
                        new Animation()
                        {
                            { 0, 0.75, new Animation(v => box.HeightRequest = v, 0, Converter.ToScreenHeight(firstHeight)) },
                            { 0.75, 1, new Animation(v => frame.Scale = v, 0, 1) }
                        }.Commit(stackLayout, "CA", 16, 1500, Easing.CubicIn);

                        firstHeight += 10;

                        // The next bar starts 1 s later, so each 1500 ms animation overlaps the
                        // next by 500 ms.
                        await Task.Delay(1000);
                    }

                    await Task.Delay(1000);

                    var image = training.FindByName<CustomImage>("image");

                    if(image != null)
                    {
                        await image.ScaleTo(1, 250);
                    }
                });
            }
            else
            {
                if(training == null)
                {
                    return false;
                }

                training.IsVisible = false;
            }

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
