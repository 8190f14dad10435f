using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Views.Components;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The goal-points strip under a deck booster; a booster without points gets none.
    /// </summary>
    public class BoosterPointsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? null : new DeckBoosterPoints();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
