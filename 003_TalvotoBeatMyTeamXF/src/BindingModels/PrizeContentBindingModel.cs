/*
 * Wraps one prize line of a Prize bundle. BundleBindingModel creates these in descending PrizeType
 * order.
 */
using Talvoto.BeatMyTeam.API.DTOs.Bundles.BundleContents;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class PrizeContentBindingModel : BindingModelBase
    {
        private PrizeType _prizeType;
        public PrizeType PrizeType
        {
            get => _prizeType;
            set => SetProperty(ref _prizeType, value);
        }

        private string _quantity;
        public string Quantity
        {
            get => _quantity;
            set => SetProperty(ref _quantity, value);
        }

        public PrizeContentBindingModel(PrizeContent content)
        {
            _prizeType = content.PrizeType;
            // Takes the DTO's ready-made FormattedQuantity text, so the quantity shows exactly as
            // the DTO formats it.
            _quantity = content.FormattedQuantity;
        }

    }
}
