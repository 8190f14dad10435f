/*
 * Picks a notification row template in a fixed order: tiers items first, then items whose
 * NotificationTypeId is 8, and PromotionTemplate for the rest.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class PromotionItemSelector : DataTemplateSelector
    {
        public DataTemplate AdminTemplate { get; set; }
        public DataTemplate TiersTemplate { get; set; }
        public DataTemplate PromotionTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var model = item as NotificationItemBindingModel;
            // IsTiers is checked before the type id, so a tiers item whose id is 8 still gets
            // TiersTemplate.
            if (model.IsTiers)
                return TiersTemplate;
            if (model.NotificationTypeId == 8)
                return AdminTemplate;
            return PromotionTemplate;
        }
    }
}
