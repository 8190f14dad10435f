/*
 * Chooses among the pack, booster and person templates for inventory carousel pages by exact
 * runtime type. It returns null when the item is null or of any other type.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class InventoryDataTemplates : DataTemplateSelector
    {
        public DataTemplate PacksTemplate { get; set; }
        public DataTemplate BoostersTemplate { get; set; }
        public DataTemplate PersonsTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The null check has to come first, because each later check calls GetType on item.
            if (item == null)
                return null;

            if (item.GetType() == typeof(InventoryPersonCarouselBindingModel))
                return PersonsTemplate;

            if (item.GetType() == typeof(InventoryBoosterCarouselBindingModel))
                return BoostersTemplate;

            if (item.GetType() == typeof(InventoryPackCarouselBindingModel))
                return PacksTemplate;

            return null;
        }
    }
}
