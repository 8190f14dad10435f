/*
 * Builds the item template for a rarity filter entry, with a resource lookup for its converter.
 * The template's label binds its text to RarityText and its AutomationId to IsActive through a
 * converter that FindResource finds by walking up the element tree, then the application
 * resources.
 */
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Deck
{
    public partial class DeckPersonTab : Grid
    {
        // Item template for a rarity filter: a centered label bound to a RarityBindingModel.
        private DataTemplate CreateRarityTemplate()
        {
            // The factory runs once per item, so each item gets its own label and bindings.
            return new DataTemplate(() =>
            {
                var rarityText = new Label
                {
                    StyleId = "rarityText"
                };

                // If no resource matches, the cast yields null and IsActive binds unconverted.
                rarityText.SetBinding(Element.AutomationIdProperty, new Binding(
                    "IsActive",
                    converter: FindResource("IsActiveConverter") as IValueConverter,
                    converterParameter: rarityText));

                // The extension is called directly with a null service provider.
                rarityText.HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "7" }).ProvideValue(null);
                rarityText.SetBinding(Label.TextProperty, new Binding("RarityText"));
                rarityText.TextColor = new Color(0.2, 0.2, 0.2, 1d);
                rarityText.FontSize = (double)((IMarkupExtension)new FontSizeExtension { Parameter = FontSizeType.Small }).ProvideValue(null);
                rarityText.HorizontalTextAlignment = TextAlignment.Center;
                rarityText.VerticalTextAlignment = TextAlignment.Center;

                return rarityText;
            });
        }

        /// <summary>
        /// The nearest match wins: a visual element's own Resources are checked before its
        /// parents'. Returns null when no key matches.
        /// </summary>
        private object FindResource(string key)
        {
            Element element = this;
            while (element != null)
            {
                if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out var value))
                {
                    return value;
                }
                element = element.Parent;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue;
            }

            return null;
        }
    }
}
