using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Enums;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Turns the sort-order arrow (the view passed as ConverterParameter, bound to AutomationId): up for
    /// ascending, down for descending; the value passes through.
    /// </summary>
    public class SortByOrderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter is VisualElement view && value is DeckSortByOrder order)
            {
                view.RotateTo(order == DeckSortByOrder.Descending ? 180 : 0, 250);
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
