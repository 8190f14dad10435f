/*
 * Describes a collectible as shown to a user, with its index, count, status and prices in ETH and
 * USD. ReceivedCollectibleDto inherits all of these fields and adds a transaction hash and an
 * optional received date.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CollectiblesService
{
    public class CollectibleDto
    {
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public long CollectibleInstanceId { get; set; }
        public int CollectibleIndex { get; set; }
        public int Count { get; set; }
        public CollectibleStatus Status { get; set; }
        public decimal EthPrice { get; set; }
        public decimal UsdPrice { get; set; }
    }
    public class ReceivedCollectibleDto :CollectibleDto
    {
        
        public string TransactionHash { get; set; }
        public DateTime? ReceivedDate { get; set; }
    }
}
