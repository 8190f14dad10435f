/*
 * Wraps a pack as a bindable list item whose flags drive the lock icon, the timer and the ad
 * display. The pack is either a shop pack (PackDto) or an owned inventory pack (InventoryPackDto).
 * The setters of Type, IsLocked, UnlockDateTime and UnlockPriceAmount each recompute the dependent
 * flags IsLockedIcon, IsTimer and IsLocked. Because of this, the order in which a constructor
 * assigns them decides the final state. Tapping the item publishes the model itself through
 * MessagingCenter under NavigateOpenPack, for whichever page subscribed.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using System;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryPackBindingModel : BindingModelBase
    {
        private bool _isLocked;
        private PackType _type;
        private DateTime? _unlockDateTime;
        private double? _unlockPriceAmount;
        private PackUnlockCurrency? _unlockPriceCurrency;
        private PackPurchaseCurrency? _packPurchaseCurrency;
        private long? _respectiveCombinationId;
        private bool _isTrainingPack;
        private bool _isInventoryPack;
        private double? _UnlockPrice;
        private bool _IsLockedIcon;
        private string _TimerText;
        private bool _IsTimer;
        private bool _IsAds;

        public long Id { get; internal set; }
        public PackDto Pack { get; internal set; }
        public bool IsTrainingPack { get => _isTrainingPack; set => SetProperty(ref _isTrainingPack, value); }
        public bool IsAds { get => _IsAds; set => SetProperty(ref _IsAds, value); }
        public long? RespectiveCombinationId { get => _respectiveCombinationId; set => SetProperty(ref _respectiveCombinationId, value); }
        public PackType Type
        {
            get => _type;
            set
            {
                SetProperty(ref _type, value);
                // IsLockedIcon is set only for a Diamond pack that is already locked. IsTimer
                // copies IsLocked as it stands at this moment, so assigning Type before IsLocked
                // leaves IsTimer reflecting the earlier lock state.
                if (value == PackType.Diamond && IsLocked)
                {
                    IsLockedIcon = true;
                }
                else
                {
                    IsLockedIcon = false;
                }
                IsTimer = IsLocked;
            }
        }
        public bool IsTimer { get => _IsTimer; set => SetProperty(ref _IsTimer, value); }
        public bool IsLocked
        {
            get => _isLocked; set
            {
                SetProperty(ref _isLocked, value);
                // Unlike the Type setter, this setter never touches IsTimer; only Type,
                // UnlockDateTime and UnlockPriceAmount change it.
                if ((Type == PackType.Diamond && value))
                {
                   
                    IsLockedIcon = true;
                }
                else
                {
                    IsLockedIcon = false;
                }
            }
        }
        public DateTime? UnlockDateTime
        {
            get => _unlockDateTime;
            set
            {
                SetProperty(ref _unlockDateTime, value);
                // A future date locks the pack and shows the timer. A past date changes nothing
                // here, so the lock state set earlier stays. A null date clears the ad, timer and
                // lock flags.
                if (value.HasValue)
                {
                    if (value.Value > DateTime.UtcNow)
                    {
                        IsLocked = true;
                        IsTimer = true;
                    }
                }
                else
                {
                    IsAds = false;
                    IsTimer = false;
                    IsLocked = false;
                    IsAds = false;
                }
            }
        }
        public double? UnlockPriceAmount
        {
            get => _unlockPriceAmount;
            set
            {
                SetProperty(ref _unlockPriceAmount, value);
                // Any price, zero included, is copied to UnlockPrice and locks the pack. A null
                // price unlocks the pack and hides the timer only for non-Diamond packs; a Diamond
                // pack keeps its current state.
                if (value.HasValue)
                {
                    UnlockPrice = value;
                    IsLocked = true;
                }
                else
                {
                    if (Type != PackType.Diamond)
                    {
                        IsTimer = false;
                        IsLocked = false;
                    }
                }
            }
        }
        public PackUnlockCurrency? UnlockPriceCurrency { get => _unlockPriceCurrency; set => SetProperty(ref _unlockPriceCurrency, value); }
        public PackPurchaseCurrency? PackPurchaseCurrency { get => _packPurchaseCurrency; set => SetProperty(ref _packPurchaseCurrency, value); }
        public bool IsInventoryPack { get => _isInventoryPack; set => SetProperty(ref _isInventoryPack, value); }

        public double? UnlockPrice { get => _UnlockPrice; set => SetProperty(ref _UnlockPrice, value); }
        public string TimerText { get => _TimerText; set => SetProperty(ref _TimerText, value); }
        public bool IsLockedIcon { get => _IsLockedIcon; set => SetProperty(ref _IsLockedIcon, value); }
        private DelegateCommand _TappedCommand;
        /// <summary>
        /// Created on first access and reused on every later access.
        /// </summary>
        public DelegateCommand TappedCommand => _TappedCommand ?? (_TappedCommand = new DelegateCommand(InventoryPackTapped));
        public long AdsId { get; internal set; }

        public InventoryPackBindingModel() { }

        /// <summary>
        /// Shop pack: Type is assigned while IsLocked is still false, so IsTimer and IsLockedIcon
        /// start false. A non-null PurchasePrice then sets IsLocked, which also raises IsLockedIcon
        /// for a Diamond pack, while IsTimer stays false.
        /// </summary>
        public InventoryPackBindingModel(PackDto pack)
        {
            Pack = pack;
            Id = pack.Id;
            Type = pack.Type;
            UnlockPriceAmount = pack.PurchasePrice;
            PackPurchaseCurrency = pack.PurchaseCurrency;
            IsInventoryPack = false;
        }

        /// <summary>
        /// Inventory pack, worked example: a Diamond pack with IsLocked true, an unlock date an
        /// hour ahead and no unlock price. Type first sets IsTimer false, because the pack is not
        /// yet locked. IsLocked then sets IsLockedIcon true. The future date sets IsLocked and
        /// IsTimer true. The null price changes nothing, because the pack is a Diamond. For any
        /// pack, a null UnlockDate clears the lock that pack.IsLocked just set.
        /// </summary>
        public InventoryPackBindingModel(InventoryPackDto pack)
        {
            Id = pack.Id;
            Pack = pack.Pack;
            Type = pack.Pack.Type;
            IsLocked = pack.IsLocked;
            UnlockDateTime = pack.UnlockDate;
            UnlockPriceAmount = pack.UnlockPrice;
            UnlockPriceCurrency = pack.UnlockCurrency;
            IsInventoryPack = true;
        }

        private void InventoryPackTapped()
        {
            // The model itself is the sender, so subscribers receive the tapped pack.
            MessagingCenter.Send(this, MessagingEvents.NavigateOpenPack);
        }
    }
}
