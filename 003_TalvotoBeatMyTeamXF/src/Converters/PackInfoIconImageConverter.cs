/*
 * Maps a PackType to its pack icon image, looking up the image name through Translations so each
 * key can resolve per language. Null input and pack types without a case give null, and
 * ConvertBack returns its input.
 */
using System;
using System.Globalization;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PackInfoIconImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null) return null;

            // A non-null value must be a boxed PackType, or this cast throws.
            var packType = (PackType) value;

            switch (packType)
            {
                case PackType.PersonTopPack:
                    // Keys follow the pattern PersonPack_<Name>_Image, so a new pack type needs
                    // both a case here and a matching translation entry.
                    return Translations.Get("PersonPack_Top_Image");

                case PackType.PersonSuperPack:
                    return Translations.Get("PersonPack_Super_Image");

                case PackType.PersonMegaPack:
                    return Translations.Get("PersonPack_Mega_Image");

                case PackType.PersonSteadyPack:
                    return Translations.Get("PersonPack_Steady_Image");

                case PackType.PersonStarterPack:
                    return Translations.Get("PersonPack_Starter_Image");

                case PackType.PersonRescuePack:
                    return Translations.Get("PersonPack_Rescue_Image");

                case PackType.PersonContentPack:
                    return Translations.Get("PersonPack_Contest_Image");

                case PackType.PersonCardPack:
                    // PersonCardPack has no key of its own and reuses the Mega pack image.
                    return Translations.Get("PersonPack_Mega_Image");

                case PackType.PersonCombinationPack:
                    return Translations.Get("PersonPack_Combination_Image");

                case PackType.PersonBeatPack:
                    return Translations.Get("PersonPack_Beat_Image");

                default:
                    // Any PackType value without a case above gives null, so the image stays
                    // empty.
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
