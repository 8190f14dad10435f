/*
 * Uses the bound value's ToString text, such as an enum name, as the key passed to
 * Translations.Get; ConvertBack returns its input unchanged.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The translated caption of the current sort field (DeckSortBy).
    /// </summary>
    public class SortByTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null gives null instead of a lookup, since value.ToString() would throw.
            return value == null ? null : Translations.Get(value.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
