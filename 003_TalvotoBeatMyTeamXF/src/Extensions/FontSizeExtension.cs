/*
 * Markup extension that turns a FontSizeType name written in XAML into the fixed unit size that
 * Converter.FontSize picks for it.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{

    [ContentProperty(nameof(Parameter))]
    public class FontSizeExtension : IMarkupExtension
    {
        public FontSizeType Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter.FontSize(Parameter);
        }
    }
}
