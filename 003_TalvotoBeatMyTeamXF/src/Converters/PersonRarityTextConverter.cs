/*
 * Turns a person rarity, given as a PersonRarity or as a string, into its translated title.
 * Strings are parsed to the enum first, then one switch picks a Person_Rarity_<Name>_Title key.
 * Null input and rarities without a case give null, and ConvertBack returns its input.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PersonRarityTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // This is an exact type check, so only strings are parsed; any other value must
            // already be a PersonRarity.
            if (value.GetType() == typeof(string))
            {
                // PersonRarity names are read directly; other strings are left to
                // PersonRarityConverter, whose result must be a PersonRarity for the cast below.
                if (Enum.TryParse(value.ToString(), true, out PersonRarity parsedRarity))
                    value = parsedRarity;
                else
                    value = PersonRarityConverter.ConvertTo(value.ToString());
            }

            // Enum.TryParse also accepts numeric text, so "1" becomes the member with value 1 and
            // never reaches PersonRarityConverter. An undefined number parses too and ends in the
            // default case.
            var personRarityType = (PersonRarity)value;

            switch (personRarityType)
            {
                case PersonRarity.Common:

                    return Translations.Get("Person_Rarity_Common_Title");

                case PersonRarity.Rare:

                    return Translations.Get("Person_Rarity_Rare_Title");

                case PersonRarity.Legacy:

                    return Translations.Get("Person_Rarity_Legacy_Title");

                case PersonRarity.Top:

                    return Translations.Get("Person_Rarity_Top_Title");

                case PersonRarity.Legend:

                    return Translations.Get("Person_Rarity_Legend_Title");

                case PersonRarity.Epic:

                    return Translations.Get("Person_Rarity_Epic_Title");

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
