/*
 * Turns a person level, given either as an InventoryPersonLevel or as a string, into its
 * translated label. Strings are first turned into the enum, and then one switch maps each of the
 * ten levels to a Level1 to Level10 translation key. Null gives null, and ConvertBack returns its
 * input.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PersonLevelTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // This is an exact type check: only a real string takes this branch, and any other
            // value goes straight to the enum cast below.
            if (value.GetType() == typeof(string))
            {
                string val = value.ToString();

                // A string that already contains the translated LEVEL word counts as finished text
                // and is returned unchanged, so it is not translated twice. Contains is
                // case-sensitive here.
                if ((value as string).Contains(Translations.Get("LEVEL"))) return value;

                // Both bare numbers ("1" to "10") and enum names ("Level1" to "Level9") are
                // accepted, and matching is exact and case-sensitive.
                switch (val)
                {
                    case "1":
                        value = InventoryPersonLevel.Level1;
                        break;
                    case "2":
                        value = InventoryPersonLevel.Level2;
                        break;
                    case "3":
                        value = InventoryPersonLevel.Level3;
                        break;
                    case "4":
                        value = InventoryPersonLevel.Level4;
                        break;
                    case "5":
                        value = InventoryPersonLevel.Level5;
                        break;
                    case "6":
                        value = InventoryPersonLevel.Level6;
                        break;
                    case "7":
                        value = InventoryPersonLevel.Level7;
                        break;
                    case "8":
                        value = InventoryPersonLevel.Level8;
                        break;
                    case "9":
                        value = InventoryPersonLevel.Level9;
                        break;
                    case "10":
                        value = InventoryPersonLevel.Level10;
                        break;
                    case "Level1":
                        value = InventoryPersonLevel.Level1;
                        break;
                    case "Level2":
                        value = InventoryPersonLevel.Level2;
                        break;
                    case "Level3":
                        value = InventoryPersonLevel.Level3;
                        break;
                    case "Level4":
                        value = InventoryPersonLevel.Level4;
                        break;
                    case "Level5":
                        value = InventoryPersonLevel.Level5;
                        break;
                    case "Level6":
                        value = InventoryPersonLevel.Level6;
                        break;
                    case "Level7":
                        value = InventoryPersonLevel.Level7;
                        break;
                    case "Level8":
                        value = InventoryPersonLevel.Level8;
                        break;
                    case "Level9":
                        value = InventoryPersonLevel.Level9;
                        break;
                    default:
                        // Every other string lands here, including "Level10", "0", "11" and
                        // unrelated text, so unknown input shows as level 10 rather than null.
                        value = InventoryPersonLevel.Level10;
                        break;

                }
            }

            // Non-string values must already be an InventoryPersonLevel; strings always are one by
            // this point, after the branch above.
            var peopleLevel = (InventoryPersonLevel)value;

            switch (peopleLevel)
            {
                case InventoryPersonLevel.Level1:

                        // Translation keys match the enum member names, so Level3 reads the
                        // "Level3" entry.
                        return Translations.Get("Level1");

                case InventoryPersonLevel.Level2:

                    return Translations.Get("Level2");

                case InventoryPersonLevel.Level3:

                    return Translations.Get("Level3");

                case InventoryPersonLevel.Level4:

                    return Translations.Get("Level4");

                case InventoryPersonLevel.Level5:

                    return Translations.Get("Level5");

                case InventoryPersonLevel.Level6:

                    return Translations.Get("Level6");

                case InventoryPersonLevel.Level7:

                    return Translations.Get("Level7");

                case InventoryPersonLevel.Level8:

                    return Translations.Get("Level8");

                case InventoryPersonLevel.Level9:

                    return Translations.Get("Level9");

                case InventoryPersonLevel.Level10:

                    return Translations.Get("Level10");

                default:
                    // Reachable only for a non-string value outside the ten defined levels.
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
