/*
 * Holds one booster slot of a deck as bindable view state, and is also the base of the inventory
 * booster model. Every property setter except InventoryBooster goes through SetProperty. A slot is
 * created empty from its index, where the user's league decides whether it shows an open
 * placeholder (CardType.PlayerCard) or a locked one (CardType.Player). It can also be created
 * filled from contest data, and the Update overloads later refill it from contest data, another
 * slot or an inventory booster, each making it a CardType.ContestBooster card. Taps, removal,
 * double taps and buying are not handled here: the commands only publish MessagingCenter messages
 * with the model as sender, and the info command opens a popup and then announces it.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Commands;
using Prism.Ioc;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class DeckBoosterBindingModel : BindingModelBase
    {
        #region Fields

        private long _id;
        private bool _added;
        private long? _points;
        private int? _copies;
        private string _Image;
        private bool _automatic;
        private bool _active;
        private BoosterType _type;
        private CardType _cardType;
        private bool _IsAutoVisible;
        private double? _purchasePriceAmount;
        private DivisionLevel _unlockDivisionLevel;
        private BoosterPurchaseCurrency? _purchasePriceCurrency;
        /// <summary>
        /// Backing fields for the lazily created commands below. Each is built on the first read of
        /// its property and then reused, so bindings get the same instance every time.
        /// </summary>
        public DelegateCommand _tappedCommand;
        public DelegateCommand _removeCommand;
        public DelegateCommand _infoTappedCommand;
        public DelegateCommand _doubleTappedCommand;
        public DelegateCommand _buyCommand;
        private bool _IsLoading;

        #endregion

        #region Properties

        public long Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public bool Added
        {
            get => _added;
            set => SetProperty(ref _added, value);
        }
        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }
        public int? Copies
        {
            get => _copies;
            set => SetProperty(ref _copies, value);
        }

        public long? Points
        {
            get => _points;
            set => SetProperty(ref _points, value);
        }

        public string Image
        {
            get => _Image;
            set => SetProperty(ref _Image, value);
        }
        public bool Automatic
        {
            get => _automatic;
            set => SetProperty(ref _automatic, value);
        }

        public bool Active
        {
            get => _active;
            set => SetProperty(ref _active, value);
        }

        public BoosterType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }
        public CardType CardType
        {
            get => _cardType;
            set => SetProperty(ref _cardType, value);
        }

        /// <summary>
        /// Unlike the other properties, this one does not go through SetProperty.
        /// </summary>
        public InventoryBoosterDto InventoryBooster { get; set; }

        public bool IsAutoVisible
        {
            get => _IsAutoVisible;
            set => SetProperty(ref _IsAutoVisible, value);
        }

        public double? PurchasePriceAmount
        {
            get => _purchasePriceAmount;
            set => SetProperty(ref _purchasePriceAmount, value);
        }

        public DivisionLevel UnlockDivisionLevel
        {
            get => _unlockDivisionLevel;
            set => SetProperty(ref _unlockDivisionLevel, value);
        }

        public BoosterPurchaseCurrency? PurchasePriceCurrency
        {
            get => _purchasePriceCurrency;
            set => SetProperty(ref _purchasePriceCurrency, value);
        }
        #endregion

        #region Command

        /// <summary>
        /// MessagingCenter infers the sender type as DeckBoosterBindingModel at compile time, even
        /// when the instance is derived, so subscribers must subscribe with that sender type and
        /// InventoryBoosterTapped to receive it.
        /// </summary>
        public DelegateCommand TappedCommand => _tappedCommand ?? (_tappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryBoosterTapped)));

        public DelegateCommand RemoveCommand => _removeCommand ?? (_removeCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryBoosterRemoveTapped)));

        /// <summary>
        /// Runs the private DisplayBoosterInfoPopup of this class. The derived inventory model
        /// declares its own InfoTappedCommand, which hides this one.
        /// </summary>
        public DelegateCommand InfoTappedCommand => _infoTappedCommand ?? (_infoTappedCommand = new DelegateCommand(async () => await DisplayBoosterInfoPopup()));

        public DelegateCommand DoubleTappedCommand => _doubleTappedCommand ?? (_doubleTappedCommand = new DelegateCommand(() => MessagingCenter.Send(this, MessagingEvents.InventoryBoosterDoubleTapped)));

        /// <summary>
        /// Only publishes BuyDeckBooster; the purchase itself is left to whoever subscribes.
        /// </summary>
        public DelegateCommand BuyCommand => _buyCommand ?? (_buyCommand = new DelegateCommand(BoosterBuy));

        #endregion

        public double YLocation { get; internal set; }

        public DeckBoosterBindingModel()
        {

        }

        /// <summary>
        /// Builds an empty slot for a deck position. Without user info (Settings.UserInfo null),
        /// slots 0 and 1 are open, and slots 2 and 3 always show their locked league images. With
        /// user info, slots 2 and 3 depend on the league. Any other index leaves Image null and
        /// CardType at its default. Image names are looked up through Translations.Get.
        /// </summary>
        public DeckBoosterBindingModel(int index)
        {
            if (Settings.UserInfo == null)
            {
                switch (index)
                {
                    default:
                        break;
                    case 0:
                    case 1:
                        Image = Translations.Get("placeholder1Booster");
                        CardType = CardType.PlayerCard;
                        break;
                    case 2:
                        Image = Translations.Get("placeholder2LeagueSilver");
                        CardType = CardType.Player;
                        break;
                    case 3:
                        Image = Translations.Get("placeholder2LeagueGold");
                        CardType = CardType.Player;
                        break;
                }
            }
            else
            {
                switch (index)
                {
                    default:
                        break;
                    case 0:
                    case 1:
                        Image = Translations.Get("placeholder1Booster");
                        CardType = CardType.PlayerCard;
                        break;
                    case 2:
                        // Slot 2 opens from Silver up, the league its locked image names. Bronze and
                        // any unlisted level show the locked silver image.
                        switch (Settings.UserInfo.LeagueLevel)
                        {
                            case LeagueLevel.Silver:
                            case LeagueLevel.Gold:
                            case LeagueLevel.Master:
                            case LeagueLevel.GrandMaster:
                            case LeagueLevel.Diamond:
                            case LeagueLevel.Elite:
                                Image = Translations.Get("placeholder1Booster");
                                CardType = CardType.PlayerCard;
                                break;
                            case LeagueLevel.Bronze:
                            default:
                                Image = Translations.Get("placeholder2LeagueSilver");
                                CardType = CardType.Player;
                                break;
                        }
                        break;
                    case 3:
                        // Slot 3 opens from Gold up. Bronze, Silver and any unlisted level show the
                        // locked gold image.
                        switch (Settings.UserInfo.LeagueLevel)
                        {
                            case LeagueLevel.Gold:
                            case LeagueLevel.Master:
                            case LeagueLevel.GrandMaster:
                            case LeagueLevel.Diamond:
                            case LeagueLevel.Elite:
                                Image = Translations.Get("placeholder1Booster");
                                CardType = CardType.PlayerCard;
                                break;
                            case LeagueLevel.Bronze:
                            case LeagueLevel.Silver:
                            default:
                                Image = Translations.Get("placeholder2LeagueGold");
                                CardType = CardType.Player;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds a filled slot from contest data. Copies stays null, Active is copied from item
        /// and Points is not set. BoosterId is cast straight to BoosterType, so the numeric ids
        /// must match the enum values.
        /// </summary>
        public DeckBoosterBindingModel(ContestBoosters item)
        {
            Copies = null;
            Id = item.InventoryCardId;
            Automatic = item.Automatic;
            Active = item.Active;
            CardType = CardType.ContestBooster;
            Type = (BoosterType)item.BoosterId;
        }

        private void BoosterBuy()
        {
            MessagingCenter.Send(this, MessagingEvents.BuyDeckBooster);
        }

        /// <summary>
        /// Resolves the navigation service from the Prism container on each call and shows a new
        /// BoosterInfo page as a popup. Only after that navigation's task completes does it publish
        /// SetBoosterInfoPopup with this model as sender.
        /// </summary>
        private async Task DisplayBoosterInfoPopup()
        {
            var navigationService = App.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService;
            var test = new BoosterInfo();
            await navigationService.Navigate(test, PageType.Popup);

            MessagingCenter.Send(this, MessagingEvents.SetBoosterInfoPopup);
        }

        /// <summary>
        /// Puts the slot back into the open placeholder state. Other properties such as Id, Type
        /// and Active keep their values.
        /// </summary>
        public void Remove(int index)
        {
            CardType = CardType.PlayerCard;
            Image = "placeholder1Booster";
        }

        /// <summary>
        /// Refills this slot from contest data. Unlike the constructor, it sets Active to true
        /// instead of copying item.Active, and it also takes Points from item.Winning.
        /// </summary>
        public void Update(ContestBoosters item)
        {
            Copies = null;
            Active = true;
            Points = item.Winning;
            Id = item.InventoryCardId;
            Automatic = item.Automatic;
            CardType = CardType.ContestBooster;
            Type = (BoosterType)item.BoosterId;
        }

        /// <summary>
        /// Copies another slot's booster into this one. CardType is set to ContestBooster rather
        /// than copied, and Points, Added and IsAutoVisible keep this slot's values.
        /// </summary>
        public void Update(DeckBoosterBindingModel model)
        {
            Id = model.Id;
            Type = model.Type;
            Image = model.Image;
            Copies = model.Copies;
            Active = model.Active;
            Automatic = model.Automatic;
            CardType = CardType.ContestBooster;
            InventoryBooster = model.InventoryBooster;
            PurchasePriceAmount = model.PurchasePriceAmount;
            UnlockDivisionLevel = model.UnlockDivisionLevel;
            PurchasePriceCurrency = model.PurchasePriceCurrency;
        }

        /// <summary>
        /// Places an inventory booster in this slot and marks the source model as Added, which
        /// changes the inventory item rather than this slot's own Added flag.
        /// </summary>
        public void Update(DeckInventoryBoosterBindingModel model)
        {
            model.Added = true;
            // Id becomes the inventory entry's id, not model.Id, which the derived constructors
            // fill with the booster's id. model.InventoryBooster must be set for this line to
            // work, and the BoosterDto constructor of the derived class does not set it.
            Id = model.InventoryBooster.Id;
            Type = model.Type;
            Active = model.Active;
            CardType = CardType.ContestBooster;
            Automatic = model.Automatic;
            InventoryBooster = model.InventoryBooster;
            PurchasePriceAmount = model.PurchasePriceAmount;
            UnlockDivisionLevel = model.UnlockDivisionLevel;
            PurchasePriceCurrency = model.PurchasePriceCurrency;
        }
    }
}
