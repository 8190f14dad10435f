/*
 * Markup extension that takes a thickness written in XAML and turns each side into a percentage of
 * the screen width through Converter.Thickness.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{
    [ContentProperty(nameof(Parameter))]
    public class ThicknessExtension : IMarkupExtension
    {
        public Thickness Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var convertedParameter = Parameter;
            // If the conversion throws, a zero Thickness is returned instead of failing the page
            // load.
            try
            {
                return Converter.Thickness(convertedParameter.Left, convertedParameter.Top, convertedParameter.Right, convertedParameter.Bottom);
            }
            catch
            {
                return new Thickness(0, 0, 0, 0);
            }
        }
    }
}
