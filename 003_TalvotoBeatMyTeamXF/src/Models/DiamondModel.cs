/*
 * Maps a diamond pack type to its image path through a translation key; five listed types each
 * have their own key.
 */
using DTOs = Talvoto.BeatMyTeam.API.DTOs;
using Translations = Talvoto.BeatMyTeam.XF.Helpers.Translations;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class DiamondModel
    {
        public static string Get(DTOs.ShopService.ShopDiamondPackType type)
        {
            switch (type)
            {
                case DTOs.ShopService.ShopDiamondPackType.Type1_0:
                    return Translations.Get("DiamondPack_Type1_Image");

                case DTOs.ShopService.ShopDiamondPackType.Type2_0:
                    return Translations.Get("DiamondPack_Type2_Image");

                case DTOs.ShopService.ShopDiamondPackType.Type3_0:
                    return Translations.Get("DiamondPack_Type3_Image");

                case DTOs.ShopService.ShopDiamondPackType.Type4_0:
                    return Translations.Get("DiamondPack_Type4_Image");

                case DTOs.ShopService.ShopDiamondPackType.Type5_0:
                    return Translations.Get("DiamondPack_Type5_Image");

                // Every other value, declared in the enum or not, gets the Type6 image key, so a
                // new pack type without its own case uses that image.
                default:
                    return Translations.Get("DiamondPack_Type6_Image");
            }
        }
    }
}
