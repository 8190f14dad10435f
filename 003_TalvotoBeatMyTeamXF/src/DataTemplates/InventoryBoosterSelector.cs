/*
 * Shows an inventory booster with the locked view when its model is Locked, and with the normal
 * booster view otherwise.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Views.Components.Inventory;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class InventoryBoosterSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each selector instance builds both templates once, when it is constructed. The public
        /// fields can be reassigned, and each template creates a fresh view every time it is
        /// applied.
        /// </summary>
        public DataTemplate Booster =  new DataTemplate(() => new InventoryBooster());
        public DataTemplate BoosterLocked = new DataTemplate(() => new InventoryBoosterLocked());

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = item as InventoryBoosterBindingModel;
            if (model.Locked)
                return BoosterLocked;

            return Booster;
        }
    }
}
