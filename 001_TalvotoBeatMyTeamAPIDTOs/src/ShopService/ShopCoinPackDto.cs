/*
 * Lists a coin pack offered in the shop with quantity, currency, a display price format string,
 * current and original price and a discount; nothing here derives Discount from the two prices.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.ShopService
{
    public class ShopCoinPackDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public ShopCoinPackType Type { get; set; }
        public int Quantity { get; set; }
        public ShopCoinPackPurchaseCurrency PurchaseCurrency { get; set; }
        public string PurchasePriceFormat { get; set; }
        public double PurchasePrice { get; set; }
        public double OriginalPurchasePrice { get; set; }
        public double Discount { get; set; }
    }
}
