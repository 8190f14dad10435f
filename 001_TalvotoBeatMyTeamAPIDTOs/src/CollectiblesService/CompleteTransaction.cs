/*
 * Ties a user's collectible instance to the hash of the transaction that completed it.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CollectiblesService
{
    public class CompleteTransaction
    {
        public long UserId { get; set; }

        public long CollectibleInstanceId { get; set; }

        public string TransactionHash { get; set; }
    }
}
