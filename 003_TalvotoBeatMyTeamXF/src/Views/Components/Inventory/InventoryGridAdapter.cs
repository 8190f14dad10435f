/*
 * Builds item views for an inventory grid: a label template shows a rarity item's text, and a
 * selector picks one of four person views from each item's flags, checked in a fixed order.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Views.Components.Inventory
{
    public partial class InventoryPersonTab : Grid
    {
        private DataTemplate CreateRarityTemplate()
        {
            return new DataTemplate(() =>
            {
                var rarityText = new Label
                {
                    StyleId = "rarityText",
                    TextColor = new Color(0.2, 0.2, 0.2, 1d),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // IsActive goes through the IsActiveConverter resource into AutomationId, with the
                // label itself passed as the converter parameter.
                rarityText.SetBinding(Element.AutomationIdProperty,
                    new Binding(nameof(RarityBindingModel.IsActive),
                        converter: (IValueConverter)FindResource("IsActiveConverter"),
                        converterParameter: rarityText));

                // The markup extension is evaluated in code with a null service provider, and its
                // result is cast to double.
                rarityText.HeightRequest = (double)((IMarkupExtension)new WidthExtension { Parameter = "7" }).ProvideValue(null);

                rarityText.SetBinding(Label.TextProperty, new Binding(nameof(RarityBindingModel.RarityText)));

                rarityText.FontSize = (double)((IMarkupExtension)new FontSizeExtension { Parameter = FontSizeType.Small }).ProvideValue(null);

                return rarityText;
            });
        }

        private object FindResource(string key)
        {
            // Local resources are checked first; if Resources is null or lacks the key, the lookup
            // falls back to the application's resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }

    public class InventoryPersonSelector : DataTemplateSelector
    {
        protected override Xamarin.Forms.DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var castedItem = item as InventoryPersonTestBinding;

            // Order matters: a legacy item gets the legacy view even when it is also max level.
            if (castedItem.IsLegacy)
                return new DataTemplate(() => { return new InventoryPersonLegacy(); });
            if (castedItem.IsMaxLevel)
                return new DataTemplate(() => { return new InventoryPersonMaxLevel(); });
            if (!castedItem.Upgradeable)
                return new DataTemplate(() => { return new InventoryPerson(); });

            // Reached only when the item is neither legacy nor max level and Upgradeable is true.
            return new DataTemplate(() => { return new InventoryPersonUpgradeable(); });
        }
    }
}
