/*
 * Carries the state of the pack-opening screen: the cards received, the quantity left, button
 * texts and visibility, prices, ad data and the pack type. Unlike the other binding models, it
 * derives from Prism's BindableBase. Its control properties look up named elements in the
 * OpeningPack view on every read. For that reason, OpeningPack must be assigned before those
 * properties or SetLottieAnimation are used. Setting DoneButtonIsVisible to true publishes
 * ListItems as YouGotItems for the summary list.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Mvvm;
using Lottie.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Talvoto.BeatMyTeam.XF.Helpers;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class OpeningPackBindingModel : BindableBase
    {
        /// <summary>
        /// A public field rather than a property, so changing it raises no notification.
        /// </summary>
        public int Index;
        #region Properties
        public bool _isPlaying = false;
        /// <summary>
        /// These internal-set properties raise no change events, so bound views are not told when
        /// they change.
        /// </summary>
        public bool IsStart { get; internal set; }
        public bool IsReady { get; internal set; }
        public long? PackId { get; internal set; }
        public bool IsSendSpecialOffers { get; internal set; }
        public bool CanExecute { get; internal set; }
        public bool IsWaiting { get; internal set; }
        public ObservableCollection<OpenCardBindingModel> ListItems { get; internal set; }
        public List<CardDto> AllCardDtos { get; internal set; }
        public List<CardDto> PersonCardDtos { get; internal set; }
        public bool IsClose { get; internal set; }
        #endregion
        #region BindingProperties
        private int _LeftQuantity;
        private string _ButtonText;
        private InventoryPersonBindingModel _Person;
        private bool _ButtonIsVisible;
        private bool _AllListVisible;
        private bool _DoneButtonIsVisible;
        private bool _nextEnable;
        private string _CoinPurchasePriceAmount;
        private string _DiamondPurchasePriceAmount;
        private long? _packTypeId;
        public bool _IsAds = false;
        public long _AdsId;
        #endregion
        #region Binding Properties
        private ObservableCollection<OpenCardBindingModel> _YouGotItems;
        public int _Amount;
        public int LeftQuantity { get => _LeftQuantity; set => SetProperty(ref _LeftQuantity, value); }
        public string ButtonText { get => _ButtonText; set => SetProperty(ref _ButtonText, value); }
        public InventoryPersonBindingModel Person { get => _Person; set => SetProperty(ref _Person, value); }
        public bool ButtonIsVisible { get => _ButtonIsVisible; set => SetProperty(ref _ButtonIsVisible, value); }
        public bool AllListVisible { get => _AllListVisible; set => SetProperty(ref _AllListVisible, value); }
        /// <summary>
        /// YouGotItems is assigned before the visibility flag, so the list is filled by the time
        /// the done button shows. Setting false leaves YouGotItems as it was. Both properties then
        /// reference the same collection object as ListItems.
        /// </summary>
        public bool DoneButtonIsVisible { get => _DoneButtonIsVisible; set { if (value) YouGotItems = ListItems; SetProperty(ref _DoneButtonIsVisible, value); } }
        public bool NextEnable { get => _nextEnable; set => SetProperty(ref _nextEnable, value); }
        public bool IsPlaying { get => _isPlaying; set => SetProperty(ref _isPlaying, value); }
        public string CoinPurchasePriceAmount { get => _CoinPurchasePriceAmount; set => SetProperty(ref _CoinPurchasePriceAmount, value); }
        public string DiamondPurchasePriceAmount { get => _DiamondPurchasePriceAmount; set => SetProperty(ref _DiamondPurchasePriceAmount, value); }
        public long? PackTypeId { get => _packTypeId; set => SetProperty(ref _packTypeId, value); }
        public bool IsAds { get => _IsAds; set => SetProperty(ref _IsAds, value); }
        public long AdsId { get => _AdsId; set => SetProperty(ref _AdsId, value); }
        public ObservableCollection<OpenCardBindingModel> YouGotItems { get => _YouGotItems; set => SetProperty(ref _YouGotItems, value); }
        public int Amount { get => _Amount; set => SetProperty(ref _Amount, value); }
        #endregion
        public OpeningPack OpeningPack { get; set; }
        public OpeningPackCard LastCard { get; set; }
        #region BindingControls
        /// <summary>
        /// FindByName runs on every read and returns null when the view has no element with that
        /// name.
        /// </summary>
        public Grid GridCounter => OpeningPack.FindByName<Grid>("gridCounter");
        public Grid AnimateItems => OpeningPack.FindByName<Grid>("gridAnimate");
        public Label LabelQuantity => OpeningPack.FindByName<Label>("labelQuantity");
        public AnimationView Lottie => OpeningPack.FindByName<AnimationView>("lottie");
        #endregion
        /// <summary>
        /// Stores the type id, then builds a lower-case file name from the PackType name. For
        /// example, an id that casts to PackType.Diamond gives "pack_diamond", and an id with no
        /// enum name gives its number. The name is passed to Translations.IsFileExists, and the
        /// result becomes the animation.
        /// </summary>
        public void SetLottieAnimation(long typeId)
        {
            PackTypeId = typeId;
            Lottie.Animation = Translations.IsFileExists($"pack_{(PackType)typeId}".ToLower());
        }
    }
}
