/*
 * Image names and rarity labels used to draw a person card for one PersonRarity value.
 */
using DTOs = Talvoto.BeatMyTeam.API.DTOs;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class PersonModelRarity
    {
        public string Rarity { get; set; }
        
        public string RarityText { get; set; }
        
        public string LevelImage { get; set; }

        public string RarityImage { get; set; }

        public string LevelRoundedImage { get; set; }
        
        public string PositionImage { get; set; }
        
        public string RarityShadowImage { get; set; }

        /// <summary>
        /// GpBackImage can only be set from within this assembly.
        /// </summary>
        public string GpBackImage { get; internal set; }

        public DTOs.Enums.PersonRarity PersonRarity { get; set; }
    }
}
