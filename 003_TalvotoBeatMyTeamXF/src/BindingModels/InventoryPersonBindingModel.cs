namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    using Talvoto.BeatMyTeam.API.DTOs.CoreService;
    using Talvoto.BeatMyTeam.API.DTOs.Enums;
    using Talvoto.BeatMyTeam.API.DTOs.Shared;
    using Talvoto.BeatMyTeam.XF.Helpers;
    using System;

    /// <summary>
    /// Static helpers that turn server strings into person enums and map rarity, position and level
    /// to translated labels and image names.
    /// </summary>
    public class InventoryPersonBindingModel : BindingModelBase
    {
        /// <summary>
        /// Returns the Rarity of the given string.
        /// </summary>
        /// <param name="rarity"></param>
        /// <returns></returns>
        public static PersonRarity ConvertToRarity(string rarity)
        {
            // Enum.IsDefined with a string matches exact, case-sensitive member names only. So
            // "common" or a numeric string such as "1" falls back to Common. A null argument
            // throws.
            if (!Enum.IsDefined(typeof(PersonRarity), rarity))
            {
                return PersonRarity.Common;
            }
            PersonRarity r = (PersonRarity)Enum.Parse(typeof(PersonRarity), rarity);
            return r;
        }

        /// <summary>
        /// Returns the position based in the string.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public static PersonPosition ConvertToPosition(string position)
        {
            // ToUpper uses the current culture, so under a Turkish culture "midfielder" becomes
            // "MİDFİELDER" and falls through to Coach. Any other unmatched value, including an
            // empty string, also yields Coach rather than Unknown. Null throws here.
            switch (position.ToUpper())
            {
                case "DEF":
                case "DEFENDER":
                    return PersonPosition.Defender;
                case "FWD":
                case "FORWARD":
                    return PersonPosition.Forward;
                case "GK":
                case "GOALKEEPER":
                    return PersonPosition.Goalkeeper;
                case "MDF":
                case "MIDFIELDER":
                    return PersonPosition.Midfielder;
                case "UNK":
                case "UNKNOWN":
                    return PersonPosition.Unknown;
                default:
                    return PersonPosition.Coach;
            }
        }

        /// <summary>
        /// Converts the level of the string to a level as int
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static InventoryPersonLevel ConvertToLevel(string level)
        {
            // Matching is exact and case-sensitive, so "level3" or " 3" is not recognised. Every
            // unmatched value, including null, empty, "0" and "11", yields Level10.
            switch (level)
            {
                case "1":
                case "Level1":
                case "LEVEL1":
                    return InventoryPersonLevel.Level1;
                case "2":
                case "Level2":
                case "LEVEL2":
                    return InventoryPersonLevel.Level2;
                case "3":
                case "Level3":
                case "LEVEL3":
                    return InventoryPersonLevel.Level3;
                case "4":
                case "Level4":
                case "LEVEL4":
                    return InventoryPersonLevel.Level4;
                case "5":
                case "Level5":
                case "LEVEL5":
                    return InventoryPersonLevel.Level5;
                case "6":
                case "Level6":
                case "LEVEL6":
                    return InventoryPersonLevel.Level6;
                case "7":
                case "Level7":
                case "LEVEL7":
                    return InventoryPersonLevel.Level7;
                case "8":
                case "Level8":
                case "LEVEL8":
                    return InventoryPersonLevel.Level8;
                case "9":
                case "Level9":
                case "LEVEL9":
                    return InventoryPersonLevel.Level9;
                default: //10
                    return InventoryPersonLevel.Level10;
            }
        }

        /// <summary>
        /// Converts the PersonRarity
        /// </summary>
        /// <param name="rarity">PersonRarity rarity</param>
        /// <returns>rarity title</returns>
        public static string RarityTitleConverter(PersonRarity? rarity) =>
            rarity != null ? Translations.Get("Person_Rarity_" + rarity.Value.ToString() + "_Title") : null;



        /// <summary>
        /// Converts the position based on the rairty
        /// </summary>
        /// <param name="rarity">PersonRarity rarity</param>
        /// <returns>Position</returns>
        public static string PositionImageConverter(PersonRarity rarity) =>
            $"{rarity.ToString().ToLower()}_person_position_bg.svg";

        /// <summary>
        /// Null yields the literal "NULL", and Unknown or any other value yields the untranslated
        /// "UNK". Only the five listed positions are translated.
        /// </summary>
        public static string PositionConverter(PersonPosition? position)
        {
            if (position == null)
                return "NULL";

            switch (position)
            {
                case PersonPosition.Goalkeeper: return Translations.Get("Player_Position_GK");
                case PersonPosition.Defender: return Translations.Get("Player_Position_DEF");
                case PersonPosition.Midfielder: return Translations.Get("Player_Position_MDF");
                case PersonPosition.Forward: return Translations.Get("Player_Position_FWD");
                case PersonPosition.Coach: return Translations.Get("Player_Position_COACH");
            }

            return "UNK";
        }

        /// <summary>
        /// Converts the average team rating string based on the rarity
        /// </summary>
        /// <param name="rarity">PersonRarity rarity</param>
        /// <returns>path to image as string</returns>
        public static string RarityAvgImageConverter(PersonRarity rarity) =>
            $"lvl_bg_{rarity.ToString().ToLower()}.svg";

        /// <summary>
        /// Converts depending on the Level
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static string LevelTextConverter(InventoryPersonLevel level) => string.Format("{0} {1}",
                Translations.Get("LEVEL"),
                ((int)level).ToString());


        /// <summary>
        /// Converts the level based on the rarity
        /// </summary>
        /// <param name="rarity">PersonRarity rarity</param>
        /// <returns>path to image</returns>
        public static string RarityLevelImageConverter(PersonRarity rarity) =>
            $"{rarity.ToString().ToLower()}_person_level_bg.svg";

        /// <summary>
        /// Converts the rarity to a second background image for the live games section
        /// </summary>
        /// <param name="value">rarity</param>
        /// <returns>path to image</returns>
        public static string RarityGpBackImageConverter(PersonRarity value) =>
            $"{value.ToString().ToLower()}_gp_bg";


        /// <summary>
        /// Converts the rarity to a shadow image
        /// </summary>
        /// <param name="rarity"></param>
        /// <returns></returns>
        public static string RarityShadowImageConverter(
            PersonRarity rarity) =>
            $"{rarity.ToString().ToLower()}_person_bg";

        /// <summary>
        /// Converts the rounded level image based on the rarity
        /// </summary>
        /// <param name="rarity">PersonRarity rarity</param>
        /// <returns>path to image</returns>
        public static string RarityRoundedLevelImageConverter(PersonRarity rarity) =>
            $"{rarity.ToString().ToLower()}_person_level_rounded_bg.svg";

        /// <summary>
        /// Converts the copies to a span for the progress bar that shows the copies out of 10
        /// </summary>
        /// <param name="copies">copies</param>
        /// <returns>progress bar view span</returns>
        public static int ProgressBarColoumnSpanConverter(int copies, int reqiuresCopies)
        {
            // With no copies, or with zero required copies, the span is the minimum of 1.
            if (copies <= 0)
                return 1;
            else if (reqiuresCopies == 0)
                return 1;
            else
            {
                int progress = 1;
                double diloudCopeis = copies / (double)reqiuresCopies;
                // Holding more copies than required caps the span at the full 10.
                if (diloudCopeis > 1)
                    progress = 10;
                else
                    progress = Convert.ToInt32(diloudCopeis * 10);

                // Small ratios such as 1 of 20 (0.5, which rounds to 0) are raised to the minimum
                // span of 1.
                if (progress == 0)
                    progress = 1;

                return progress;
            }
        }
    }
}
