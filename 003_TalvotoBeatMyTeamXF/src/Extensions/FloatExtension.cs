using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{
    [ContentProperty(nameof(Parameter))]
    public class FloatExtension : IMarkupExtension
    {
        public string Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Parameter == null)
                return null;

            // The value is formatted and then parsed again using the invariant culture, so the
            // device culture does not change it.
            return float.Parse(Converter.ToScreenWidth(Convert.ToDouble(Parameter, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture); 
        }
    }
}
