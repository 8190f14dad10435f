/*
 * Picks the inventory view for a bound item: person and booster carousel models get their own
 * tabs, and any other item gets the pack tab.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Inventory;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views
{
    public class InventoryDataSelector: DataTemplateSelector
    {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The types must match exactly, so a subclass of either model falls through to the
            // pack tab, and a null item throws at GetType.
            if (item.GetType() == typeof(InventoryPersonCarouselBindingModel))
            {
                // The factory builds a fresh view each time the template is instantiated.
                return new DataTemplate(() =>
                {
                    return new InventoryPersonTab();
                });
            }
            else if (item.GetType() == typeof(InventoryBoosterCarouselBindingModel))
            {
                return new DataTemplate(() =>
                {
                    return new InventoryBoosterTab();
                });
            }
            else
            {
                //it has to be pack tab.
                return new DataTemplate(() =>
                {
                    return new InventoryPackTab();
                });
            }
        }
    }
}
