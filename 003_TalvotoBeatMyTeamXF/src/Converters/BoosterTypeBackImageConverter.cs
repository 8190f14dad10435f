/*
 * Turns a bound BoosterType into a background image name by looking up that type's details through
 * InventoryBoosterBindingModel.GetRarity.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The booster card's background, from the same per-type details the inventory uses.
    /// </summary>
    public class BoosterTypeBackImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-BoosterType value fails the pattern match and gives null, so no image
            // is shown and nothing is cast.
            return value is BoosterType type ? InventoryBoosterBindingModel.GetRarity(type).BackgroundImage : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // No BoosterType is rebuilt from an image name; the value comes back unchanged.
            return value;
        }
    }
}
