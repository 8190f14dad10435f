/*
 * Extends a collectible with a receipt URL and a received date that may be null.
 */
using System;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ReceivedCollectibleBindingModel : CollectibleBindingModel
    {
        private string _ReceiptUrl;
        public string ReceiptUrl
        {
            get => _ReceiptUrl;
            set => SetProperty(ref _ReceiptUrl, value);
        }

        private DateTime? _ReceivedDate;
        public DateTime? ReceivedDate
        {
            get => _ReceivedDate;
            set => SetProperty(ref _ReceivedDate, value);
        }
    }
}
