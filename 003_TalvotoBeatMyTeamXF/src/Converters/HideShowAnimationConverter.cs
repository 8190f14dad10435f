using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Fades the view in on true and out on false over 350 ms, keeping IsVisible in step with the
    /// fade.
    /// </summary>
    public class HideShowAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var view = parameter as VisualElement;

            if(view != null)
            {
                if ((bool)value)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // IsVisible is set before the fade-in, because a hidden view would not
                        // show the fade.
                        view.IsVisible = true;
                        await view.FadeTo(1, 350, Easing.CubicOut);
                    });
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // IsVisible is cleared only after the fade-out ends, so the view stays
                        // visible while fading. A fade-out cut short by a later show leaves the
                        // view visible.
                        var cancelled = await view.FadeTo(0, 350, Easing.CubicOut);
                        if (!cancelled)
                            view.IsVisible = false;
                    });
                }
            }

            // The target always receives 1, whatever the bound value is.
            return 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
