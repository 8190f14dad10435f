/*
 * A shop item typed by ShopPersonPackType that also carries its pack.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class ShopPersonPackDto : ShopItemBase<ShopPersonPackType>
    {
        public PackDto Pack { get; set; }
    }
}
