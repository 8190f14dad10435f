/*
 * Shows and hides a view in reverse of the bound bool. false makes the VisualElement passed as
 * ConverterParameter visible and fades it in over 250 ms. true fades it out and then hides it.
 * Convert returns 1 in every case.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class HideShowReverseAnimationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            var view = parameter as VisualElement;

            if (view != null)
            {
                if (!(bool)value)
                {
                    view.IsVisible = true;
                    view.FadeTo(1, 250, Easing.CubicOut);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // FadeTo yields true when cancelled. In that case IsVisible stays set, so
                        // a fade-in that interrupts the fade-out is not hidden.
                        var cancelled = await view.FadeTo(0, 250, Easing.CubicOut);
                        if (!cancelled)
                            view.IsVisible = false;
                    });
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
