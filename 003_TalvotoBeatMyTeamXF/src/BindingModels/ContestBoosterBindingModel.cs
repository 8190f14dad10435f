/*
 * A bindable booster slot for a contest screen, built either as a placeholder for a slot index or
 * from a ContestBoosters record. The index constructor picks a placeholder image and card type
 * from the slot position and, when a user is signed in, from that user's league level. The record
 * constructor and Update copy the booster's fields and mark the card as a competition booster.
 * Tapping the slot opens the BoosterInfo popup through the navigation service resolved from the
 * Prism container, then broadcasts BoosterTypeId over MessagingCenter.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism;
using Prism.Commands;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class ContestBoosterBindingModel : BindingModelBase
    {
        public ContestBoosterBindingModel()
        {

        }
        /// <summary>
        /// Backing fields for the bindable properties below; each setter goes through SetProperty,
        /// so a bound view is notified only when a value changes.
        /// </summary>
        private long _id;
        private long? _points;
        private string _image;
        private bool _added;
        private int? _copies;
        private bool _automatic;
        private bool _active;
        private BoosterType _type;
        private long _boosterTypeId;
        private CardType _cardType;
      
        public long Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }
        private bool _IsLoading;

        public bool IsLoading
        {
            get => _IsLoading;
            set => SetProperty(ref _IsLoading, value);
        }
        /// <summary>
        /// Starts true, unlike the other flags, so anything bound to it is shown until it is set
        /// false.
        /// </summary>
        private bool _IsAutoVisible=true;

        public bool IsAutoVisible
        {
            get => _IsAutoVisible;
            set => SetProperty(ref _IsAutoVisible, value);
        }
        public long? Points
        {
            get => _points;
            set => SetProperty(ref _points, value);
        }
        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }
        public bool Added
        {
            get => _added;
            set => SetProperty(ref _added, value);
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
        public CardType CardType
        {
            get => _cardType;
            set => SetProperty(ref _cardType, value);
        }
        public long BoosterTypeId
        {
            get => _boosterTypeId;
            set => SetProperty(ref _boosterTypeId, value);
        }
        public BoosterType Type
        {
            get => _type;
            set => SetProperty(ref _type, value);
        }
        public int? Copies
        {
            get => _copies;
            set => SetProperty(ref _copies, value);
        }
        /// <summary>
        /// Builds the placeholder for slot index 0 to 3. The image is looked up through
        /// Translations.Get with a placeholder key, not set as a literal name. Any other index
        /// leaves Image and CardType at their defaults.
        /// </summary>
        public ContestBoosterBindingModel(int index)
        {
            // With no signed-in user the slot alone decides: slots 0 and 1 get the plain booster
            // placeholder, slot 2 the silver league one and slot 3 the gold league one.
            if(Settings.UserInfo == null)
            {
                switch (index)
                {
                    case 0:
                    case 1:
                        Image = Translations.Get("placeholder1Booster");
                        CardType = CardType.Booster;
                        break;
                    case 2:
                        Image = Translations.Get("placeholder2LeagueSilver");
                        CardType = CardType.LeagueBooster;
                        break;

                    case 3:
                        Image = Translations.Get("placeholder2LeagueGold");
                        CardType = CardType.LeagueBooster;
                        break;
                }
                return;
            }    
                

            switch (index)
            {
                case 0:
                case 1:
                    Image = Translations.Get("placeholder1Booster");
                    CardType = CardType.Booster;
                    break;
                case 2:
                    

                    // Slot 2 for a signed-in user: the five listed levels get the plain booster,
                    // and any other league level falls to the silver league placeholder.
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Bronze:
                        case LeagueLevel.Silver:
                        case LeagueLevel.Gold:
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Platinum:
                            Image = Translations.Get("placeholder1Booster");
                            CardType = CardType.Booster;
                            break;

                        default:
                            Image = Translations.Get("placeholder2LeagueSilver");
                            CardType = CardType.LeagueBooster;
                            break;
                    }
                    break;

                case 3:
                    // Slot 3 is stricter: only Diamond and Platinum get the plain booster. For
                    // example, a Gold user here gets the gold league placeholder, while a Diamond
                    // user gets the plain one.
                    switch (Settings.UserInfo.LeagueLevel)
                    {
                        case LeagueLevel.Diamond:
                        case LeagueLevel.Platinum:
                            Image = Translations.Get("placeholder1Booster");
                            CardType = CardType.Booster;
                            break;

                        default:
                            Image = Translations.Get("placeholder2LeagueGold");
                            CardType = CardType.LeagueBooster;
                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Fills the slot from a contest booster record. Unlike Update, it does not copy Winning
        /// into Points, so Points stays null.
        /// </summary>
        public ContestBoosterBindingModel(ContestBoosters item)
        {
            Copies = null;
            Active = item.Active;
            Id = item.InventoryCardId;
            Automatic = item.Automatic;
            CardType = CardType.CompetitionBooster;
            BoosterTypeId = item.BoosterId;
            // The booster id is cast straight to BoosterType, so it maps to the enum member with
            // the same numeric value. For example, an id of 3 becomes the member whose value is 3.
            Type = (BoosterType)item.BoosterId;
        }

        public DelegateCommand TappedCommand =>
           _tappedCommand ?? (_tappedCommand = new DelegateCommand(async () =>
           {
               await Tapped();
           }));

        /// <summary>
        /// The message is sent only after the popup navigation has been awaited, so the BoosterInfo
        /// page has been pushed before BoosterTypeId is broadcast on SetBoosterInfoPopup.
        /// </summary>
        private async Task Tapped()
        {
            await (PrismApplicationBase.Current.Container.Resolve(typeof(BMTNavigationService)) as BMTNavigationService).Navigate(new BoosterInfo(), PageType.Popup);
            MessagingCenter.Send<object, long>(this, MessagingEvents.SetBoosterInfoPopup, BoosterTypeId);
        }

        private DelegateCommand _tappedCommand;

        /// <summary>
        /// Refreshes an existing slot in place from a new record, so bindings to this instance
        /// update without a new object. It also copies Winning into Points.
        /// </summary>
        public void Update(ContestBoosters item)
        {
            Copies = null;
            Active = item.Active;
            Points = item.Winning;
            Id = item.InventoryCardId;
            Automatic = item.Automatic;
            CardType = CardType.CompetitionBooster;
            BoosterTypeId = item.BoosterId;
            Type = (BoosterType)item.BoosterId;
        }
    }
}
