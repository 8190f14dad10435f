/*
 * Picks the view template for a prize content item from its PrizeType. Diamond and Coin each get
 * their own template, and every other type falls back to PackTemplate.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class BundleTypeContentSelector : DataTemplateSelector
    {
        public DataTemplate PackTemplate { get; set; }
        public DataTemplate CoinTemplate { get; set; }
        public DataTemplate DiamondTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The as cast gives null for any item of another type and model is then read, so each
            // item must be a PrizeContentBindingModel.
            var model = item as PrizeContentBindingModel;
            var type = model.PrizeType;

            switch (type)
            {
                case PrizeType.Diamond: return DiamondTemplate;
                case PrizeType.Coin: return CoinTemplate;
                default: return PackTemplate;
            }
        }
    }
}
