/*
 * Markup extension whose content text is a resource key. It returns the localized string, or the
 * key itself when no entry exists.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Extensions
{
    [ContentProperty(nameof(Text))]
    public class TranslationExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(System.IServiceProvider serviceProvider)
        {
            return Translations.Get(Text);
        }
    }
}
