/*
 * Reveals the tutorial Grid passed as ConverterParameter step by step when the bound bool is true,
 * and resets it when false. Children 1 through 6 fade in one after another at 1 s each. Then a
 * Grid named "lastText", found through the parent, fades in over 250 ms, about 6.25 s in total.
 * Child 0 is left alone, and the bool is returned unchanged.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class TutorialStartAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || value == null)
            {
                return null;
            }

            var view = parameter as Grid;

            if ((bool)value)
            {
                // Convert does not wait for this sequence, so the binding gets its value before
                // the reveal begins.
                Task.Factory.StartNew(async () =>
                {
                    await view.Children[1].FadeTo(1, 1000);
                    await view.Children[2].FadeTo(1, 1000);
                    await view.Children[3].FadeTo(1, 1000);
                    await view.Children[4].FadeTo(1, 1000);
                    await view.Children[5].FadeTo(1, 1000);
                    await view.Children[6].FadeTo(1, 1000);

                    var textContainer = view.Parent.FindByName<Grid>("lastText");

                    await textContainer.FadeTo(1, 250);
                });
            }
            else
            {
                view.Children[1].Opacity = 0;
                view.Children[2].Opacity = 0;
                view.Children[3].Opacity = 0;
                view.Children[4].Opacity = 0;
                view.Children[5].Opacity = 0;
                view.Children[6].Opacity = 0;

                // The reset repeats the parent lookup so that the closing text is transparent
                // again before the next reveal.
                var textContainer = view.Parent.FindByName<Grid>("lastText");

                textContainer.Opacity = 0;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
