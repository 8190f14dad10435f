using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Views;
using Talvoto.BeatMyTeam.XF.Views.Components.Deck.Booster;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    /// <summary>
    /// Picks the view of a deck booster slot from its CardType: a booster in the slot shows as a
    /// DeckBooster; an empty or league-locked slot shows its placeholder picture (DeckBoosterLocked).
    /// </summary>
    public class BoosterContestCardContentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            switch ((CardType)value)
            {
                case CardType.ContestBooster:
                    return new DeckBooster();

                case CardType.PlayerCard:
                case CardType.Player:
                    return new DeckBoosterLocked();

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
