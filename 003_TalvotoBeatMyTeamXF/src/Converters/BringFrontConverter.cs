using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Passes the visibility through and, when it becomes true, raises the view given as
    /// ConverterParameter above its siblings so the message covers the page.
    /// </summary>
    public class BringFrontConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool visible && visible && parameter is View view && view.Parent is Layout parent)
            {
                parent.RaiseChild(view);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
