/*
 * Markup extension that reads its number as a percentage of Settings.ScreenHeight. For example, 10
 * on an 800-unit-high screen gives 80.
 */
using System;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{

    [ContentProperty(nameof(Parameter))]
    public class HeightExtension : IMarkupExtension
    {
        public double Parameter { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Converter.ToScreenHeight(Parameter);
        }
    }
}
