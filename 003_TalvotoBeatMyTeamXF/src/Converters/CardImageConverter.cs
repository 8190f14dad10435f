/*
 * Turns a card type from the shared Enums namespace into the name of a pack background image. It
 * gives null for types other than Diamond and Gems, and ConvertBack returns its input.
 */
using System;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System.Globalization;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class CardImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This CardType is a different enum from the nested CardDto.CardType that
            // CardContentConverter uses.
            var cardType = (CardType)value;

            switch (cardType)
            {
                case CardType.Diamond:
                    return $"diamondpack3_bg";

                case CardType.Gems:
                    return $"coinpack3_bg";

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
