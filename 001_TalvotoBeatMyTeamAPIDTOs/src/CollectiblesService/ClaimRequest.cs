/*
 * Carries a user's request to claim one collectible instance to the given wallet address.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CollectiblesService
{
    public class ClaimRequest
    {
        public long UserId { get; set; }
        public long CollectibleInstanceId { get; set; }
        public string UserWalletAddress { get; set; }
    }
}
