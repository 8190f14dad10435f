using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Shows the rarity filter (the view passed as ConverterParameter, bound to AutomationId) with a fade
    /// in when the value is true and fades it out and hides it when false; the value passes through.
    /// </summary>
    public class RarityAnimateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is VisualElement view)
            {
                if (value is bool visible && visible)
                {
                    view.IsVisible = true;
                    view.FadeTo(1, 250);
                }
                else
                {
                    view.FadeTo(0, 250).ContinueWith(t => { if (!t.Result) Device.BeginInvokeOnMainThread(() => view.IsVisible = false); });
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
