/*
 * Holds one ad's settings and how many requests it has left today as Prism bindable properties, so
 * a bound view updates when any of them changes. The constructor sets DailyCapReached from the
 * starting count. UpdateRemainingRequests uses up one request and sets that flag when the count
 * reaches zero.
 */
using Talvoto.BeatMyTeam.API.DTOs.Ads;
using Prism.Mvvm;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class AdBindingModel : BindableBase
    {
        private long _adId;
        private AdType _adType;
        private int? _multiplier;
        private int? _amount;
        private int _dailyCap;
        private int _remainingRequests;

        /// <summary>
        /// Kept in step with RemainingRequests only by the constructor and UpdateRemainingRequests,
        /// so assigning RemainingRequests directly leaves it unchanged.
        /// </summary>
        private bool _dailyCapReached;


        public long AdId
        {
            get { return _adId; }
            set { SetProperty(ref _adId, value); }
        }

        public AdType AdType
        {
            get { return _adType; }
            set { SetProperty(ref _adType, value); }
        }

        public int? Multiplier
        {
            get { return _multiplier; }
            set { SetProperty(ref _multiplier, value); }
        }

        public int? Amount
        {
            get { return _amount; }
            set { SetProperty(ref _amount, value); }
        }

        public int DailyCap
        {
            get { return _dailyCap; }
            set { SetProperty(ref _dailyCap, value); }
        }

        public int RemainingRequests
        {
            get { return _remainingRequests; }
            set { SetProperty(ref _remainingRequests, value); }
        }

        public bool DailyCapReached
        {
            get { return _dailyCapReached; }
            set { SetProperty(ref _dailyCapReached, value); }
        }

        public AdBindingModel(long adId, AdType adType, int? multiplier, int? amount, int dailyCap, int remainingRequests)
        {
            AdId = adId;
            AdType = adType;
            Multiplier = multiplier;
            Amount = amount;
            DailyCap = dailyCap;
            RemainingRequests = remainingRequests;
            // A starting count of exactly zero counts as already capped; any other value leaves
            // the flag false.
            DailyCapReached = remainingRequests == 0 ? true : false;
        }

        /// <summary>
        /// Lowers the count by one on each call and sets the flag only when the result is exactly
        /// 0. For example, 1 becomes 0 and sets it, while 0 becomes -1 and changes nothing.
        /// </summary>
        public void UpdateRemainingRequests()
        {
            RemainingRequests--;
            if(RemainingRequests == 0)
            {
                DailyCapReached = true;
            }
        }
    }
}
