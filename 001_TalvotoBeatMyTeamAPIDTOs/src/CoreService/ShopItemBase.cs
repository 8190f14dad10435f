/*
 * Generic base for shop items on top of DtoBase: a Type of whatever type a subclass supplies, a
 * quantity, a discount and three price values.
 */
namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class ShopItemBase<ShopItemType> : DtoBase 
    {
        public ShopItemType Type { get; set; }

        public int Quantity { get; set; }

        public double Discount { get; set; }

        public double PurchasePriceCurrency { get; set; }

        public double OriginalPurchasePrice { get; set; }

        public double PurchasePrice { get; set; }
    }
}
