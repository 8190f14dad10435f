using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Views;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Picks the deck slot view: locked for BalanceFinancing and HorizontalPriority (the binding
    /// model's empty PlayerCard and locked Player slots), player card for Priority (Person).
    /// </summary>
    public class PersonDeckContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // Uses the Enums.CardType, not CardDto.CardType; passing the other enum throws.
            var type = (CardType)value;

            switch (type)
            {
                case CardType.BalanceFinancing:
                case CardType.HorizontalPriority:
                case CardType.PlayerCard:
                case CardType.Player:
                    return new CardLocked();

                case CardType.Priority:
                case CardType.Person:
                    return new DeckPerson();

                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
