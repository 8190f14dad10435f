/*
 * Holds the currency, price and pack type of a pack that can be bought, each written through
 * SetProperty.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PurchaseablePacksBindingModel : BindingModelBase
    {
        #region Members

        private PackPurchaseCurrency _purchaseCurrency;
        private PackType _packType;
        /// <summary>
        /// Nullable, so the price stays null until it is set, and a view can tell that apart from a
        /// price of zero.
        /// </summary>
        private double? _purchasePrice;

        public PackPurchaseCurrency PurchaseCurrency
        {
            set => SetProperty(ref _purchaseCurrency, value);
            get => _purchaseCurrency;
        }

        public double? PurchasePrice
        {
            set => SetProperty(ref _purchasePrice, value);
            get => _purchasePrice;
        }

        public PackType PackType
        {
            set => SetProperty(ref _packType, value);
            get => _packType;
        }
        #endregion
    }

}
