/*
 * Describes one card revealed from a pack: the person it shows, a quantity, and a card view chosen
 * from the card type.
 */
using static Talvoto.BeatMyTeam.API.DTOs.CoreService.CardDto;
using Talvoto.BeatMyTeam.XF.Views;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class OpenCardBindingModel : BindingModelBase
    {
        private InventoryPersonTestBinding _Person;
        private CardType _CardType;
        private object _view;
        public InventoryPersonTestBinding Person { get => _Person; set => SetProperty(ref _Person, value); }
        public CardType CardType
        {
            get => _CardType; set
            {
                SetProperty(ref _CardType, value);
                // Each assignment builds a fresh view. A type other than COIN, PERSON or DIAMOND
                // keeps the previous CardView, which is null if none was ever set.
                switch (value)
                {
                    case CardType.COIN:
                        CardView = new OpenPackCardCoin();
                        break;
                    case CardType.PERSON:
                        CardView = new OpenPackCardPerson();
                        break;
                    case CardType.DIAMOND:
                        CardView = new OpenPackCardDiamond();
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// Typed as object so any of the three card view classes fits.
        /// </summary>
        public object CardView { get => _view; set => SetProperty(ref _view, value); }
        public int Quantity { get; set; }
        public bool IsList { get; set; }
    }
}
