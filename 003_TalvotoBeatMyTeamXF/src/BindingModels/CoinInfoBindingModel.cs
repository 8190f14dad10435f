/*
 * Describes one coin pack for display, with an image, a quantity kept as text and a numeric price.
 */
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class CoinInfoBindingModel : BindingModelBase
    {
        private ImageSource _image;
        public ImageSource Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        private string _quantity;
        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        private double _purchasePriceAmount;
        public double PurchasePriceAmount
        {
            get => _purchasePriceAmount;
            set => SetProperty(ref _purchasePriceAmount, value);
        }

        /// <summary>
        /// Keeps a ShopCoinPackBindingModel alongside the display values. It is a plain
        /// auto-property with no SetProperty call.
        /// </summary>
        public ShopCoinPackBindingModel Obj { get; set; }

        public CoinInfoBindingModel() { }
    }
}
