/*
 * Markup extension that parses its text with the en culture, so a dot is the decimal separator,
 * and returns that percentage of the screen width. A null text parses as 0.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{

    [ContentProperty(nameof(Parameter))]
    public class WidthExtension : IMarkupExtension
    {
        public string Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter.ToScreenWidth(Convert.ToDouble(Parameter, new CultureInfo("en")));
        }
    }
}
