/*
 * Chooses each opened-pack card's view by its card type: coin and person cards get their own
 * views, and any other type gets the diamond view.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Views {
    public class OpeningPackDataSelector : DataTemplateSelector {
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // An item that is null or not an OpenCardBindingModel becomes null here, so reading
            // CardType throws.
            return (item as OpenCardBindingModel).CardType switch {
                CardDto.CardType.Coin => new(() => new OpenPackCardCoin()),
                CardDto.CardType.Person => new(() => new OpenPackCardPerson()),
                _ => new(() => new OpenPackCardDiamond()),
            };
        }
    }
}
