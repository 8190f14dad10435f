/*
 * Defines a booster: its type, the division level that unlocks it, an optional purchase currency
 * and price, and whether it is automatic.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.Shared
{
    public class BoosterDto
    {
        public long Id { get; set; }
        public BoosterType Type { get; set; }
        public DivisionLevel UnlockDivisionLevel { get; set; }
        public BoosterPurchaseCurrency? PurchaseCurrency { get; set; }
        public double? PurchasePrice { get; set; }
        public bool IsAutomatic { get; set; }
    }
}
