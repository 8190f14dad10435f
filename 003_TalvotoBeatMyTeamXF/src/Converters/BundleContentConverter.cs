using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Shows a special-offer group as the row of its bundles; anything else shows nothing.
    /// </summary>
    public class BundleContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is BundleGroupBindingModel bundleGroup)
                return new BundleGroup { BindingContext = bundleGroup };

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
