/*
 * Fades in the VisualElement passed as ConverterParameter while sliding it down into place when
 * the bound bool is true. false just makes it transparent. The bool is returned unchanged, and a
 * parameter that is not a VisualElement skips all animation.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class MoveDownAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var view = parameter as VisualElement;

            if (view != null)
            {
                if ((bool)value)
                {
                    view.Opacity = 0;
                    // The view starts 15 screen-scaled units above its resting spot. The animation
                    // then moves TranslationY to 0 and opacity from 0 to 1 together over 350 ms.
                    view.TranslationY = -Converter.ToScreenWidth(15);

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
