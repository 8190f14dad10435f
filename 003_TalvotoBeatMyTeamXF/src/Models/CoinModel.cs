/*
 * Maps a coin pack type to the image path stored under a translation key, with one key per listed
 * pack type.
 */
using DTOs = Talvoto.BeatMyTeam.API.DTOs;
using Translations = Talvoto.BeatMyTeam.XF.Helpers.Translations;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class CoinModel
    {
        public static string Get(DTOs.ShopService.ShopCoinPackType type)
        {
            switch (type) 
            {
                case DTOs.ShopService.ShopCoinPackType.Type1_0:
                    return Translations.Get("CoinPack_Type1_Image");

                case DTOs.ShopService.ShopCoinPackType.Type2_0:
                    return Translations.Get("CoinPack_Type2_Image");

                case DTOs.ShopService.ShopCoinPackType.Type3_0:
                    return Translations.Get("CoinPack_Type3_Image");

                case DTOs.ShopService.ShopCoinPackType.Type4_0:
                    return Translations.Get("CoinPack_Type4_Image");

                // Any other value, including one not declared in the enum, falls back to the Type5
                // image key.
                default:
                    return Translations.Get("CoinPack_Type5_Image");
            }
        }
    }
}
