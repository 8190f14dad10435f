/*
 * Markup extension that gives right-to-left flow when the current culture's text runs
 * right-to-left. The culture is read each time the XAML is evaluated.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{
    public class FlowDirectionExtension : IMarkupExtension
    {
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return CultureInfo.CurrentCulture.TextInfo.IsRightToLeft? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }
    }
}
