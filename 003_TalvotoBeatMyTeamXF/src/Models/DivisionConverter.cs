/*
 * Builds the display name, level and image names for a league and division pair. Leagues without
 * divisions get only the translated league name and images; the others take their level from the
 * division enum's name.
 */
using System;
using DTOs = Talvoto.BeatMyTeam.API.DTOs;
using Translations = Talvoto.BeatMyTeam.XF.Helpers.Translations;
using Converter = Talvoto.BeatMyTeam.XF.Helpers.Converter;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class DivisionConverter
    {
        public DivisionModel Get(DTOs.Enums.LeagueLevel leagueLevel, 
                                 DTOs.Enums.DivisionLevel divisionLevel)
        {
            // Rookie, Elite and Winning have no divisions, so there is no level and no numeral.
            if (leagueLevel == DTOs.Enums.LeagueLevel.Rookie ||
                leagueLevel == DTOs.Enums.LeagueLevel.Elite ||
                leagueLevel == DTOs.Enums.LeagueLevel.Winning)
            {
                return new DivisionModel
                {
                    Name = Translations.Get(leagueLevel.ToString()) ?? "",
                    Image = "league_" + leagueLevel.ToString().ToLower(),
                    ImageShadow = leagueLevel.ToString().ToLower() + "_logo"
                };
            }

            // The level is the last character of the division enum name: a name ending in 2 gives
            // Level "2", a Name of the translated league, a space and Converter.ToRoman(2), and
            // Image "league_" plus the lowercased league plus "02". Convert.ToInt32 throws
            // FormatException if that character is not a digit.
            var level = divisionLevel.ToString().Substring(divisionLevel.ToString().Length - 1);  

            return new DivisionModel
            {
                Level = level,
                ImageShadow = leagueLevel.ToString().ToLower() + "_logo",
                Name = Translations.Get(leagueLevel.ToString()) + " " + Converter.ToRoman(Convert.ToInt32(level)),
                Image = $"league_{leagueLevel.ToString().ToLower()}0{Convert.ToInt32(level)}"
            };
        }
    }
}
