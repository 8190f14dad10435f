/*
 * Contract for in-app purchases: query products by id array, list existing purchases, buy one
 * product with its price and currency, and consume a Purchase, with a bool reporting the result.
 */
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public interface IInAppPurchaseService
    {
        Task<IEnumerable<Product>> GetProductsAsync(string[] productIds);
        Task<IEnumerable<Purchase>> GetPurchasesAsync();
        Task<PurchaseProductResult> PurchaseProductAsync(string productId, double price, string currency);
        Task<bool> ConsumePurchaseAsync(Purchase purchase);
    }
}
