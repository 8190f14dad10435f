/*
 * Turns a booster, taken either from an inventory entry or from a plain booster DTO, into bindable
 * display state for a list item. Setting Type fills Name, Image, BackImage and BuyText from
 * GetRarity, whose static cache of per-type details is shared by every instance. Setting
 * PurchasePriceCurrency picks the currency icon. Tapping runs TappedCommand: unless Locked, it
 * opens the BoosterInfo popup through the navigation service resolved from the Prism container,
 * then broadcasts this instance through MessagingCenter.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    using Talvoto.BeatMyTeam.API.DTOs.Enums;
    using Talvoto.BeatMyTeam.API.DTOs.Shared;
    using Talvoto.BeatMyTeam.XF.Enums;
    using Talvoto.BeatMyTeam.XF.Events;
    using Talvoto.BeatMyTeam.XF.Helpers;
    using Talvoto.BeatMyTeam.XF.Models;
    using Talvoto.BeatMyTeam.XF.Services;
    using Talvoto.BeatMyTeam.XF.Views;
    using Prism;
    using Prism.Commands;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class InventoryBoosterBindingModel : BindingModelBase
    {
        #region Constructor

        /// <summary>
        /// Builds the item from an owned inventory entry, so Copies comes from the entry and the
        /// booster data comes from its nested Booster. Locked is left at its default of false, so
        /// tapping always opens the info popup.
        /// </summary>
        public InventoryBoosterBindingModel(InventoryBoosterDto inventoryBooster)
        {
            Id = inventoryBooster.Booster.Id;
            Copies = inventoryBooster.Copies;
            Type = inventoryBooster.Booster.Type;
            PurchasePriceAmount = inventoryBooster.Booster.PurchasePrice;
            PurchasePriceCurrency = inventoryBooster.Booster.PurchaseCurrency;
            UnlockDivisionLevel = inventoryBooster.Booster.UnlockDivisionLevel;
            // The command wraps the async method in an async lambda. The returned task is not
            // observed by DelegateCommand, so the tap itself completes immediately.
            TappedCommand = new DelegateCommand(async () => await DisplayBoosterInfoPopup());
        }
        /// <summary>
        /// Builds the item from a catalogue booster that the user does not own. Copies is fixed at
        /// 0, and isLocked lets the caller turn off the info popup, for example for boosters not
        /// yet unlocked.
        /// </summary>
        public InventoryBoosterBindingModel(BoosterDto booster, bool isLocked = false)
        {
            Id = booster.Id;
            Copies = 0;
            // Assigning Type here runs its setter, which also derives Name, the two images and
            // BuyText. A missing setter side effect would leave those display properties empty.
            Type = booster.Type;
            PurchasePriceAmount = booster.PurchasePrice;
            PurchasePriceCurrency = booster.PurchaseCurrency;
            UnlockDivisionLevel = booster.UnlockDivisionLevel;
            TappedCommand = new DelegateCommand(async () => await DisplayBoosterInfoPopup());
            Locked = isLocked;
        }

        #endregion

        #region Property Binding

        private long _id;
        public long Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        private int _copies;
        public int Copies
        {
            get { return _copies; }
            set { SetProperty(ref _copies, value); }
        }

        private bool _isAdded;

        /// <summary>
        /// Neither constructor sets this, so it starts false and changes only when outside code
        /// assigns it.
        /// </summary>
        public bool IsAdded
        {
            get { return _isAdded; }
            set { SetProperty(ref _isAdded, value); }
        }

        private bool _locked;
        public bool Locked
        {
            get { return _locked; }
            set { SetProperty(ref _locked, value); }
        }
        
        private BoosterType _type;
        public BoosterType Type
        {
            get { return _type; }
            // Besides storing the type, the setter derives every type-dependent display value. It
            // calls GetRarity three times, but after the first call the detail comes from the
            // cache.
            set {
                SetProperty(ref _type, value);
                Name = GetRarity(value).Name;
                // GetRarity stores Image and BackgroundImage as whatever Translations.Get
                // returned, so they are cast to ImageSource here before binding.
                Image = (ImageSource)GetRarity(value).Image;
                BackImage = (ImageSource)GetRarity(value).BackgroundImage;
                // The buy label depends on the type: FansSupportSmall shows no label,
                // FansSupportMedium and FansSupportLarge show the translated "TRADE", and every
                // other type shows "BUY".
                switch (value) {

                    case BoosterType.FansSupportSmall:
                        BuyText = string.Empty;
                        break;

                    case BoosterType.FansSupportMedium:
                    case BoosterType.FansSupportLarge:
                        BuyText = Translations.Get("TRADE");
                        break;

                    default:
                        BuyText = Translations.Get("BUY");
                        break;
                }
            }
        }

        private double? _purchasePriceAmount;
        public double? PurchasePriceAmount
        {
            get { return _purchasePriceAmount; }
            set { SetProperty(ref _purchasePriceAmount, value); }
        }

        private BoosterPurchaseCurrency? _purchasePriceCurrency;
        public BoosterPurchaseCurrency? PurchasePriceCurrency
        {
            get { return _purchasePriceCurrency; }
            // Only three currencies change the visuals. Null or any other value leaves
            // CurrencyImage and DiamondTranslation at their previous values, which on a freshly
            // built item are the defaults.
            set {
                SetProperty(ref _purchasePriceCurrency, value);
                
                if (value == BoosterPurchaseCurrency.DiamondOne)
                {
                    // For DiamondOne, the offset is a quarter of a unit converted through
                    // Converter.ToScreenWidth, so its size follows the device width.
                    DiamondTranslation = Converter.ToScreenWidth(0.25);
                    DiamondTranslation = Converter.ToScreenWidth(0.25);
                    // The plain string is turned into an ImageSource by Xamarin.Forms' implicit
                    // string-to-ImageSource conversion, which treats it as a file name.
                    CurrencyImage = "diamondws";
                }
                else if(value == BoosterPurchaseCurrency.FansSupportOne)
                    CurrencyImage = "booster_fans_support_icon_1";
                else if (value == BoosterPurchaseCurrency.FansSupportTwo)
                    CurrencyImage = "booster_fans_support_icon_2";
            }
        }
        
        private DivisionLevel _unlockDivisionLevel;
        public DivisionLevel UnlockDivisionLevel
        {
            get { return _unlockDivisionLevel; }
            set { SetProperty(ref _unlockDivisionLevel, value); }
        }

        public DelegateCommand TappedCommand { get; set; }
        #endregion

        /// <summary>
        /// Shows the detail popup for this booster. When Locked is true the tap is ignored and
        /// nothing is shown.
        /// </summary>
        private async Task DisplayBoosterInfoPopup()
        {
            if (!Locked)
            {
                // The navigation service is fetched from the Prism container at tap time rather
                // than injected, because this binding model is created with plain constructors.
                await (PrismApplicationBase.Current.Container.Resolve(
                    typeof(BMTNavigationService)) as BMTNavigationService)
                .Navigate(new BoosterInfo(), PageType.Popup);

                // The message is sent only after navigation has been awaited, with this item as
                // the sender. Any subscriber to SetBoosterInfoPopup therefore receives the tapped
                // booster's data after the popup has been shown.
                MessagingCenter.Send(this, MessagingEvents.SetBoosterInfoPopup);
            }
        }

        /// <summary>
        /// Process-wide cache shared by all instances, holding at most one entry per BoosterType
        /// because entries are added only when a lookup misses.
        /// </summary>
        private static List<BoosterModelDetail> _boosterModelDetail;
        /// <summary>
        /// Returns the display detail for a booster type, building and caching it on first request.
        /// Later calls return the same object, so its strings stay as they were resolved the first
        /// time, even if translations change afterwards.
        /// </summary>
        public static BoosterModelDetail GetRarity(BoosterType boosterType)
        {
            // The list is created lazily on the first call, not by a static initializer.
            if (_boosterModelDetail == null)
                _boosterModelDetail = new List<BoosterModelDetail>();

            // This is a linear search over the cached entries. FirstOrDefault yields null when the
            // type has not been built yet.
            var rarity = _boosterModelDetail.Where(p => p.BoosterType == boosterType).FirstOrDefault();

            if (rarity != null)
                return rarity;
            else
            {
                var boosterModelDetail = new BoosterModelDetail
                {
                    BoosterType = boosterType
                };
                // Each known type fills five translation keys: background, image, name,
                // description and icon. Some types share keys. For example, OffensiveDoubleChance
                // pairs the DoubleScorer image with the Multiple title, and YellowCardInsurance
                // uses the generic Insurance title and description. Backgrounds come in green,
                // blue or purple.
                switch (boosterType)
                {
                    case BoosterType.OffensiveDoubleChance:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Green_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_DoubleScorer_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_Multiple_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_DoubleScorer_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_DoubleScorer_Icon");
                        }
                        break;
                    case BoosterType.HighestConfidence:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_Confidence_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_Confidence_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_Confidence_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_Confidence_Icon");
                        }
                        break;
                    case BoosterType.FansSupportSmall:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Green_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_FansSupportSmall_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_FansSupportSmall_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_FansSupportSmall_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_FansSupportSmall_Icon");
                        }
                        break;
                    case BoosterType.FansSupportMedium:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_FansSupportMedium_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_FansSupportMedium_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_FansSupportMedium_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_FansSupportMedium_Icon");
                        }
                        break;
                    case BoosterType.FansSupportLarge:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Purple_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_FansSupportLarge_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_FansSupportLarge_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_FansSupportLarge_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_FansSupportLarge_Icon");
                        }
                        break;
                    case BoosterType.NilNilInsurance:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_NilNilInsurance_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_NilNilInsurance_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_NilNilInsurance_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_NilNilInsurance_Icon");
    }
                        break;
                    case BoosterType.Ooops:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_Ooops_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_Ooops_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_Ooops_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_Ooops_Icon");
                        }
                        break;
                    case BoosterType.GiveChance:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_GiveChance_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_GiveChance_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_GiveChance_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_GiveChance_Icon");
                        }
                        break;
                    case BoosterType.TeamPerfect:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Purple_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_TeamPerfect_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_TeamPerfect_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_TeamPerfect_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_TeamPerfect_Icon");
                        }
                        break;
                    case BoosterType.YellowCardInsurance:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_YellowCardInsurance_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_Insurance_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_Insurance_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_YellowCardInsurance_Icon");
                        }
                        break;
                    case BoosterType.StrengthInDiversity:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Blue_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_StrengthInDiversity_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_StrengthInDiversity_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_StrengthInDiversity_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_StrengthInDiversity_Icon");
                        }
                        break;
                    case BoosterType.Premium:
                        {
                            boosterModelDetail.BackgroundImage = Translations.Get("Booster_Purple_Background_Image");
                            boosterModelDetail.Image = Translations.Get("Booster_Premium_Image");
                            boosterModelDetail.Name = Translations.Get("Booster_Premium_Title");
                            boosterModelDetail.Description = Translations.Get("Booster_Premium_Desc");
                            boosterModelDetail.Icon = Translations.Get("Booster_Premium_Icon");
                        }
                        break;
    }
                // A type not matched by any case still gets cached, with only BoosterType set and
                // every text left null. Its Name is then null and its images are cast from null.
                _boosterModelDetail.Add(boosterModelDetail);
            return boosterModelDetail;
    }
}

        /// <summary>
        /// Card background image taken from the type's cached BackgroundImage whenever Type is set.
        /// </summary>
        private ImageSource _BackImage;
        public ImageSource BackImage
        {
            get { return _BackImage; }
            set { SetProperty(ref _BackImage, value); }
        }

        /// <summary>
        /// Main booster artwork taken from the type's cached Image whenever Type is set.
        /// </summary>
        private ImageSource _Image;
        public ImageSource Image
        {
            get { return _Image; }
            set { SetProperty(ref _Image, value); }
        }

        private string _name;
        /// <summary>
        /// Translated title copied from the cached detail when Type is set. It is not recomputed if
        /// Type is assigned the same object again later.
        /// </summary>
        public string Name
        {
            get { return _name; }

            set { SetProperty(ref _name, value); }
        }

        private string _BuyText;
        /// <summary>
        /// Label for the buy or trade action, chosen in the Type setter. It is empty for
        /// FansSupportSmall.
        /// </summary>
        public string BuyText
        {
            get { return _BuyText; }

            set { SetProperty(ref _BuyText, value); }
        }

        private ImageSource _CurrencyImage;
        /// <summary>
        /// Icon next to the price, chosen in the PurchasePriceCurrency setter from a fixed file
        /// name per currency.
        /// </summary>
        public ImageSource CurrencyImage
        {
            get { return _CurrencyImage; }

            set { SetProperty(ref _CurrencyImage, value); }
        }

        private double _DiamondTranslation;
        /// <summary>
        /// Offset in screen units that is set only for the DiamondOne currency. Otherwise it stays
        /// at 0.
        /// </summary>
        public double DiamondTranslation
        {
            get { return _DiamondTranslation; }
            set { SetProperty(ref _DiamondTranslation, value); }
        }
    }
}
