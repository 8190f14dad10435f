/*
 * Maps a card's CardDto.CardType to a new view instance for the opened-pack content slot. Types
 * without a case give null, so nothing is shown. ConvertBack passes the value through unchanged.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Views;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class CardContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed CardDto.CardType; null or any other type makes this cast
            // throw.
            var value2 = (CardDto.CardType)value;

            switch (value2)
            {
                case CardDto.CardType.Gems:
                    return new OpenPackCardCoin();

                case CardDto.CardType.Priority:
                    return new OpenPackCardPerson();

                case CardDto.CardType.Diamond:
                    return new OpenPackCardDiamond();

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
