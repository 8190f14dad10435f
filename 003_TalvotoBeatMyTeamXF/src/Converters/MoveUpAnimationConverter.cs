/*
 * Fades in the VisualElement passed as ConverterParameter while sliding it up into place when the
 * bound bool is true. false only sets opacity to 0. The bool is returned unchanged, and a
 * parameter that is not a VisualElement skips all animation.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MoveUpAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var view = parameter as VisualElement;

            if (view != null)
            {
                if ((bool)value)
                {
                    view.Opacity = 0;
                    // The view starts 15 screen-scaled units below its resting spot. Over 350 ms
                    // the animation brings TranslationY back to 0 while opacity rises from 0 to 1.
                    view.TranslationY = Converter.ToScreenWidth(15);

                    Task.Run(() =>
                    {
                        new Animation()
                        {
                            { 0, 1, new Animation(v => view.Opacity = v, 0, 1) },
                            { 0, 1, new Animation(v => view.TranslationY = v, view.TranslationY, 0) }
                        }.Commit(view, "CA", 16, 350, Easing.CubicOut);
                    });
                }
                else
                {
                    view.Opacity = 0;
                }
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
