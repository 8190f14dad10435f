/*
 * Represents one coin pack in the shop: its quantity, price, discount and layout, whether it is an
 * ad reward, and an optional lock with a countdown. The DTO constructor copies the service's
 * fields. A tap runs TappedCommand, which sends a NavigateCoinInfo message through MessagingCenter
 * with this pack as sender. Setting IsLocked to true starts a one-second timer that writes
 * TimeRemaining until the end of the current day, then clears IsLocked, which stops the timer.
 */
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ShopCoinPackBindingModel : BindingModelBase
    {
        #region Members

        private int _quantity;
        private double _Discount;
        private Thickness _Margin;
        private double _heightRequest;
        private ShopCoinPackType _type;
        private double _purchasePriceAmount;
        private double _OriginalPurchasePrice;
        private ShopCoinPackPurchaseCurrency _purchasePriceCurrency;

        public long Id { get; set; }

        public int Quantity
        {
            set => SetProperty(ref _quantity, value);
            get => _quantity;
        }

        public double Discount
        {
            set => SetProperty(ref _Discount, value);
            get => _Discount;
        }

        public Thickness Margin
        {
            set => SetProperty(ref _Margin, value);
            get => _Margin;
        }

        public double HeightRequest
        {
            set => SetProperty(ref _heightRequest, value);
            get => _heightRequest;
        }

        public ShopCoinPackType Type
        {
            set => SetProperty(ref _type, value);
            get => _type;
        }

        public double PurchasePriceAmount
        {
            set => SetProperty(ref _purchasePriceAmount, value);
            get => _purchasePriceAmount;
        }

        public double OriginalPurchasePrice
        {
            set => SetProperty(ref _OriginalPurchasePrice, value);
            get => _OriginalPurchasePrice;
        }

        public ShopCoinPackPurchaseCurrency PurchasePriceCurrency
        {
            set => SetProperty(ref _purchasePriceCurrency, value);
            get => _purchasePriceCurrency;
        }

        /// <summary>
        /// Public backing fields like this one and those below can be written without the
        /// SetProperty call that the matching property makes.
        /// </summary>
        public bool _isAds;
        public bool IsAds
        {
            set => SetProperty(ref _isAds, value);
            get => _isAds;
        }
        public bool _isLocked;
        public bool IsLocked
        {
            // Only a true value starts a countdown, and the timer starts before the new value is
            // stored. Each true assignment starts another timer, even if the pack is already
            // locked.
            set
            {
                if (value)
                    TimeRemainingLeft();

                SetProperty(ref _isLocked, value);
            }
            get => _isLocked;
        }

        public long _AdsId;
        public long AdsId
        {
            set => SetProperty(ref _AdsId, value);
            get => _AdsId;
        }

        public string _timeRemaining;
        public string TimeRemaining
        {
            set => SetProperty(ref _timeRemaining, value);
            get => _timeRemaining;
        }

        /// <summary>
        /// Builds a new DelegateCommand on each read, so a binding that reads the property once
        /// keeps that instance. Its action always calls NavigateCoinInfo.
        /// </summary>
        public DelegateCommand TappedCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    NavigateCoinInfo();
                });
            }
        }
        #endregion
        public ShopCoinPackBindingModel()
        {

        }
        /// <summary>
        /// The DTO's PurchasePrice lands in PurchasePriceAmount. Margin, HeightRequest, IsAds,
        /// IsLocked and AdsId are not mapped from the DTO and keep their defaults until set.
        /// </summary>
        public ShopCoinPackBindingModel(ShopCoinPackDto coinPackFromService)
        {
            Id = coinPackFromService.Id;
            Type = coinPackFromService.Type;
            Quantity = coinPackFromService.Quantity;
            Discount = coinPackFromService.Discount;
            PurchasePriceAmount = coinPackFromService.PurchasePrice;
            PurchasePriceCurrency = coinPackFromService.PurchaseCurrency;
            OriginalPurchasePrice = coinPackFromService.OriginalPurchasePrice;
        }

        private void TimeRemainingLeft()
        {
            // End of day is tomorrow's midnight minus one tick, which is 23:59:59.9999999 of the
            // day the timer starts.
            var endOfDay = System.DateTime.Now.Date;
            endOfDay = endOfDay.AddDays(1);
            endOfDay = endOfDay.AddTicks(-1);

            // Runs on the Xamarin.Forms timer every second. Returning true keeps the timer going
            // and returning false stops it.
            Device.StartTimer(new System.TimeSpan(0, 0, 1), () =>
            {
                var Now = System.DateTime.Now;

                // The deadline is fixed when the timer starts, so a pack locked at 22:00 unlocks
                // at the first tick after midnight.
                if (endOfDay < Now)
                {
                    // The assignment's value is false, so this line both unlocks the pack and
                    // stops the timer. Because false is assigned, the setter starts no new
                    // countdown.
                    return IsLocked = false;
                }

                var x = endOfDay - Now;
                // No zero padding: 1 hour, 5 minutes and 7 seconds left shows as "1:5:7".
                // Fractions of a second are dropped, so a countdown started at 22:00:00 shows
                // "1:59:59".
                TimeRemaining = $"{x.Hours}:{x.Minutes}:{x.Seconds}";
                return true;
            });
        }

        private void NavigateCoinInfo()
        {
            // Sends with this instance as sender, so a subscriber can tell which pack was tapped.
            MessagingCenter.Send(this, MessagingEvents.NavigateCoinInfo);
        }
    }
}
