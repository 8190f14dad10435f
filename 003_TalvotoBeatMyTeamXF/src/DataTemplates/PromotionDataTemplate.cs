/*
 * Shows a prize with the pack layout when its Type is Diamond, Coin, Pack, Ad3, Ad3x2, Ad5 or
 * Ad10, and with the booster layout for any other value.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class PromotionDataTemplate : DataTemplateSelector
    {
        public DataTemplate PackTemplate { get; set; }
        public DataTemplate BoosterTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var _type = (item as PrizeBindingModel).Type;

            // The list is written out in full, so any PrizeType value not named here falls through
            // to BoosterTemplate. Moving a value to the pack layout means adding it to this
            // condition.
            if (_type == PrizeType.Diamond || _type == PrizeType.Coin || _type == PrizeType.Pack ||
                _type == PrizeType.Ad3 || _type == PrizeType.Ad3x2 || _type == PrizeType.Ad5 || _type == PrizeType.Ad10)
                return PackTemplate;

            return BoosterTemplate;
        }
    }
}
