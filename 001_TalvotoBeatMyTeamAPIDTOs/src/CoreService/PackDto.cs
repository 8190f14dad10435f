/*
 * Defines a pack's contents and price: coin and diamond ranges, total and person card counts,
 * guaranteed counts per rarity tier, and an optional purchase currency and price.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class PackDto
    {
        public long Id { get; set; }
        public PackType Type { get; set; }
        public int MinCoins { get; set; }
        public int MaxCoins { get; set; }
        public int MinDiamonds { get; set; }
        public int MaxDiamonds { get; set; }
        public int TotalCards { get; set; }
        public int PersonsCards { get; set; }
        public int GuaranteedRareCards { get; set; }
        public int GuaranteedTopCards { get; set; }
        public int GuaranteedLegendCards { get; set; }
        public int GuaranteedEpicCards { get; set; }
        /// <summary>
        /// Both purchase fields are nullable, so a pack can carry no price at all.
        /// </summary>
        public PackPurchaseCurrency? PurchaseCurrency { get; set; }
        public double? PurchasePrice { get; set; }
    }
}
