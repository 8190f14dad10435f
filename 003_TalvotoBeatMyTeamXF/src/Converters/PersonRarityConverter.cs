/*
 * Maps a rarity name string to the PersonRarity enum by comparing it, ignoring case, with five
 * member names in turn, and falls back to Diamond.
 */
using System;

using Talvoto.BeatMyTeam.API.DTOs.Enums;

namespace Talvoto.BeatMyTeam.XF.Converters
{
    public class PersonRarityConverter
    {
        public static PersonRarity ConvertTo(string rarity)
        {
            if (string.Equals(rarity, PersonRarity.Bronze.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return PersonRarity.Bronze;
            }
            if (string.Equals(rarity, PersonRarity.Silver.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return PersonRarity.Silver;
            }
            if (string.Equals(rarity, PersonRarity.Mixed.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return PersonRarity.Mixed;
            }
            if (string.Equals(rarity, PersonRarity.Gold.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return PersonRarity.Gold;
            }
            if (string.Equals(rarity, PersonRarity.Epic.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                return PersonRarity.Epic;
            }
            // Reached by any text that matches none of the five names, including null, empty and
            // "diamond". Any unknown spelling is therefore also read as Diamond.
            return PersonRarity.Diamond;
        }
    }
}
