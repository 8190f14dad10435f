using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Price caption of a bundle (the bundle itself is bound): its formatted price and currency, e.g.
    /// "4.99 USD".
    /// </summary>
    public class BundleCurrencyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is BundleBindingModel bundle ? $"{bundle.PurchasePrice} {bundle.PurchaseCurrency}" : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
