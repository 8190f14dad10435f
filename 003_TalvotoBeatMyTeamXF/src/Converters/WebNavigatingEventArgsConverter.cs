/*
 * Gives the Url of a WebView navigation event argument as the binding result.
 */
using System;
using System.Globalization;

using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class WebNavigatingEventArgsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Accepts only WebNavigationEventArgs (navigating or navigated). Anything else, null included, throws
            // ArgumentException before Url is read.
            var e = value as WebNavigationEventArgs;
            if (!(value is WebNavigationEventArgs))
            {
                throw new ArgumentException("Expected WebNavigatingEventArgs as value", "value");
            }

            // The type check above already rejected anything else, so e is not null here.
            return e.Url;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack throws, so the binding must stay one-way; a two-way binding would fail
            // when the target pushes a value back.
            throw new NotImplementedException();
        }
    }
}
