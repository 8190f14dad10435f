using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// The picture of the currency a booster is bought with: diamonds, or small or medium fan support
    /// boosters for a trade. For diamonds the image passed as ConverterParameter gets the small offset
    /// the inventory gives its diamond icon. An unknown or missing currency shows nothing.
    /// </summary>
    public class BoosterPurchasePriceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value as BoosterPurchaseCurrency?)
            {
                case BoosterPurchaseCurrency.Diamond:
                    if (parameter is VisualElement view)
                    {
                        view.TranslationX = Converter.ToScreenWidth(0.25);
                        view.TranslationY = Converter.ToScreenWidth(0.25);
                    }
                    return "diamondws";

                case BoosterPurchaseCurrency.FansSupportSmallBooster:
                    return "booster_fans_support_icon_1";

                case BoosterPurchaseCurrency.FansSupportMediumBooster:
                    return "booster_fans_support_icon_2";

                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
