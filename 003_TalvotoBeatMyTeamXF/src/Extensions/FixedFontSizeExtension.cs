/*
 * XAML markup extension that returns its number unchanged, unlike the Width and Height extensions,
 * which turn their value into a percentage of the screen size.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{

    [ContentProperty(nameof(Parameter))]
    public class FixedFontSizeExtension : IMarkupExtension
    {
        public double Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Parameter;
        }
    }
}
