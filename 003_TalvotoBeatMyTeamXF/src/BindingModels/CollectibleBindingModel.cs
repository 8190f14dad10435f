/*
 * Holds one collectible's name, image, index, count, status and prices in ETH and USD for binding,
 * plus a formatted USD string.
 */
using Talvoto.BeatMyTeam.API.DTOs.CollectiblesService;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class CollectibleBindingModel : BindingModelBase
    {
        private string _Name;
        public string Name
        {
            get => _Name;
            set => SetProperty(ref _Name, value);
        }

        private string _ImageUrl;
        public string ImageUrl
        {
            get => _ImageUrl;
            set => SetProperty(ref _ImageUrl, value);
        }

        private int _CollectibleIndex;
        public int CollectibleIndex
        {
            get => _CollectibleIndex;
            set => SetProperty(ref _CollectibleIndex, value);
        }

        private int _CollectibleCount;
        public int CollectibleCount
        {
            get => _CollectibleCount;
            set => SetProperty(ref _CollectibleCount, value);
        }

        private CollectibleStatus _Status;
        public CollectibleStatus Status
        {
            get => _Status;
            set => SetProperty(ref _Status, value);
        }

        private decimal _EthPrice;
        public decimal EthPrice
        {
            get => _EthPrice;
            set => SetProperty(ref _EthPrice, value);
        }

        private decimal _UsdPrice;
        public decimal UsdPrice
        {
            get => _UsdPrice;
            set => SetProperty(ref _UsdPrice, value);
        }

        /// <summary>
        /// Positive prices use digit grouping with no decimals, so 1234567.4 gives "1,234,567" in
        /// an English culture. A positive value under 0.5 rounds to zero and gives an empty string.
        /// Zero and negative values use fixed-point with two decimals, so 0 gives "0.00". Both
        /// formats follow the current culture.
        /// </summary>
        public string FormetedUsdPrice => UsdPrice > 0 ? UsdPrice.ToString("###,###,###") : UsdPrice.ToString("F");

    }
}
