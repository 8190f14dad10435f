/*
 * Picks the card face shown while a pack is opened, based on the card's CardType. Coin, person and
 * diamond cards each have their own template.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.DataTemplates
{
    public class OpeningPackSelector : DataTemplateSelector
    {
        public DataTemplate OpenPackCardCoin { get; set; }
        public DataTemplate OpenPackCardPerson { get; set; }
        public DataTemplate OpenPackCardDiamond { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The as cast gives null for other item types and model is read on the next line, so
            // each item must be an OpenCardBindingModel.
            var model = item as OpenCardBindingModel;
            var type = model.CardType;
            switch (type)
            {
                case CardDto.CardType.Coin:
                    return OpenPackCardCoin;
                case CardDto.CardType.PersonCard:
                    return OpenPackCardPerson;
                case CardDto.CardType.Diamond:
                    return OpenPackCardDiamond;
                // Any CardType value other than the three above makes the selector return null
                // instead of a template.
                default:
                    return null;
            }
        }
    }
}
