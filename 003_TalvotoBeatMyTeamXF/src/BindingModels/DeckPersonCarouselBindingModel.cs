/*
 * Holds the bindable state and commands of a deck's person carousel: sorting inventory persons by
 * a cycled key and direction, filtering them by rarity, toggling contest notifications, and
 * forwarding other actions as MessagingCenter messages. SortByCommand and SortByOrderCommand
 * change SortBy or SortByOrder, then call ChangeOrder, which rebuilds InventoryPersons as a new
 * sorted collection and clears InventoryIsLoading. That flag is the guard shared by the two sort
 * paths: each returns at once while it is set. ChangeRarity rebuilds InventoryPersons from
 * AllList, and while AllList is null a rarity change leaves the list as it is.
 */
namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    using Talvoto.BeatMyTeam.API.DTOs.Enums;
    using Talvoto.BeatMyTeam.XF.Enums;
    using Talvoto.BeatMyTeam.XF.Events;
    using Talvoto.BeatMyTeam.XF.Services;
    using Talvoto.BeatMyTeam.XF.Views;
    using Prism;
    using Prism.Commands;
    using Prism.Ioc;
    using Prism.Navigation;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    public class DeckPersonCarouselBindingModel : BindingModelBase
    {

        private bool _IsLoaded;
        private DeckSortBy _sortBy;
        private bool _SaveVisible = false;
        private string _sortByText;
        private bool _showMoreVisible;
        private bool _isBuyPackVisible;
        private bool _sortRarityVisible = false;
        private bool _inventoryIsLoading;
        private bool _notificationState;
        private string _EntrySearchPlayer;
        private bool _startButtonIsVisible;
        private DeckSortByOrder _sortByOrder;
        private bool _IsAutoSelectVisible = false;
        private ObservableCollection<RarityBindingModel> _rarityLevels;

        private ObservableCollection<DeckPersonBindingModel> _deckPersons;

        private ObservableCollection<DeckInventoryPersonBindingModel> _inventoryPersons;
        private ObservableCollection<PurchaseablePacksBindingModel> _PurchaseablePacksBindingModel;

        /// <summary>
        /// Set to true only by SortByAscendingChange and never reset in this class. Once the user
        /// has flipped the direction, ChangeOrder keeps the chosen SortByOrder instead of applying
        /// each key's default.
        /// </summary>
        private bool changed;
        private bool _UpgradeAllVisible;

        public bool IsLoaded
        {
            get { return _IsLoaded; }
            set { SetProperty(ref _IsLoaded, value); }
        }

        public bool SaveVisible
        {
            get { return _SaveVisible; }
            set { SetProperty(ref _SaveVisible, value); }
        }

        /// <summary>
        /// Changes without notification; ChangeRarity sets it and filters by it.
        /// </summary>
        public PersonRarity SortRarity { get; set; } = PersonRarity.All;

        public DeckSortBy SortBy
        {
            get => _sortBy;
            set => SetProperty(ref _sortBy, value);
        }

        public string SortByText
        {
            get => _sortByText;
            set => SetProperty(ref _sortByText, value);
        }

        public bool ShowMoreVisible
        {
            get => _showMoreVisible;
            set => SetProperty(ref _showMoreVisible, value);
        }

        public bool IsBuyPackVisible
        {
            get => _isBuyPackVisible;
            set => SetProperty(ref _isBuyPackVisible, value);
        }

        public bool NotificationState
        {
            get => _notificationState;
            set => SetProperty(ref _notificationState, value);
        }

        public bool SortRarityVisible
        {
            get => _sortRarityVisible;
            set => SetProperty(ref _sortRarityVisible, value);
        }

        public bool InventoryIsLoading
        {
            get => _inventoryIsLoading;
            set => SetProperty(ref _inventoryIsLoading, value);
        }

        public string EntrySearchPlayer
        {
            get => _EntrySearchPlayer;
            set => SetProperty(ref _EntrySearchPlayer, value);
        }

        public bool IsAutoSelectVisible
        {
            get => _IsAutoSelectVisible;
            set => SetProperty(ref _IsAutoSelectVisible, value);
        }

        public bool StartButtonIsVisible
        {
            get => _startButtonIsVisible;
            set => SetProperty(ref _startButtonIsVisible, value);
        }

        public DeckSortByOrder SortByOrder
        {
            get => _sortByOrder;
            set => SetProperty(ref _sortByOrder, value);
        }

        public ObservableCollection<RarityBindingModel> RarityLevels
        {
            get => _rarityLevels;
            set => SetProperty(ref _rarityLevels, value);
        }

        public List<long> LoadedPersonIds { get; set; }

        public ObservableCollection<DeckPersonBindingModel> DeckPersons
        {
            get { return _deckPersons; }
            set { SetProperty(ref _deckPersons, value); }
        }

        public ObservableCollection<DeckInventoryPersonBindingModel> InventoryPersons
        {
            get { return _inventoryPersons; }
            set { SetProperty(ref _inventoryPersons, value); }
        }
        public bool UpgradeAllVisible
        {
            get => _UpgradeAllVisible;
            set => SetProperty(ref _UpgradeAllVisible, value);
        }

        public ObservableCollection<PurchaseablePacksBindingModel> PurchaseablePacksBindingModel
        {
            get { return _PurchaseablePacksBindingModel; }
            set { SetProperty(ref _PurchaseablePacksBindingModel, value); }
        }

        public DeckPersonSelected DeckPersonSelected { get; set; }

        public DeckInventoryPersonSelected DeckInventoryPersonSelected { get; set; }

        public DelegateCommand AutoSelectCommand { get; }

        public DelegateCommand SortByCommand { get; set; }

        public DelegateCommand ShowMoreCommand { get; set; }

        public DelegateCommand NavigateUpgradeAllCommand { get; }

        public DelegateCommand SortByOrderCommand { get; set; }

        public DelegateCommand SortRaritShowCommand { get; set; }

        public DelegateCommand BuyContestPackCommand { get; set; }
        public DelegateCommand ShowShopCommand { get; set; }
        public DelegateCommand NottificationStateCommand { get; set; }

        public DelegateCommand ClearSelectedCommand { get; set; }

        public DelegateCommand<RarityBindingModel> SortRarityCommand { get; set; }
        /// <summary>
        /// Full inventory that ChangeRarity copies or filters; when null, a rarity change only
        /// updates the active level and UpgradeAllVisible.
        /// </summary>
        public ObservableCollection<DeckInventoryPersonBindingModel> AllList { get; internal set; }

        public DeckPersonCarouselBindingModel()
        {
            // All starts active, matching the default of SortRarity; ChangeRarity later moves the
            // active mark.
            RarityLevels = new ObservableCollection<RarityBindingModel>
            {
                new RarityBindingModel {Rarity = PersonRarity.All, IsActive = true},
                new RarityBindingModel {Rarity = PersonRarity.Normal},
                new RarityBindingModel {Rarity = PersonRarity.Bronze},
                new RarityBindingModel {Rarity = PersonRarity.Silver},
                new RarityBindingModel {Rarity = PersonRarity.Gold},
                new RarityBindingModel {Rarity = PersonRarity.Prime}
            };

            // InventoryPersons starts empty, while DeckPersons, AllList,
            // PurchaseablePacksBindingModel and LoadedPersonIds stay null until assigned.
            InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>();
            ClearSelectedCommand = new DelegateCommand(() =>
            {
                HideAll();
            });

            SortByCommand = new DelegateCommand(async () =>
            {
                await SortByChange();
            });

            SortByOrderCommand = new DelegateCommand(async () =>
            {
                await SortByAscendingChange();
            });

            SortRaritShowCommand = new DelegateCommand(() =>
            {
                // Only toggles SortRarityVisible; no filtering happens here.
                SortRarityVisible = !SortRarityVisible;
            });

            NottificationStateCommand = new DelegateCommand(() =>
            {
                SetNotificationToggle();
            });

            // The command parameter must not be null, because ChangeRarity reads its Rarity at
            // once.
            SortRarityCommand = new DelegateCommand<RarityBindingModel>(async (o) =>
           {
               await ChangeRarity(o);
           });

            // This and the commands below only publish a message from this instance; the work is
            // done by whatever subscribes to it.
            AutoSelectCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.DeckAutoSelect);
            });

            BuyContestPackCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.DeckBuyContestPack);
            });
            ShowShopCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.DeckShowShop);
            });

            ShowMoreCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send(this, MessagingEvents.DeckShowMorePersons);
            });

            NavigateUpgradeAllCommand = new DelegateCommand(() =>
            {
                // Sent with object as the sender type, unlike the messages above, so subscribers
                // must register for object senders to receive it.
                MessagingCenter.Send<object>(this, MessagingEvents.NavigateDeckUpgradeAll);
            });
        }

        /// <summary>
        /// Flips NotificationState, copies it to the contest request map and broadcasts the new
        /// value, but only when a request map exists. IsBusy is cleared here only when no map
        /// exists or an exception is thrown; after a successful toggle it stays true, so later
        /// calls return at once until IsBusy is reset.
        /// </summary>
        private void SetNotificationToggle()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                if (Models.ContestModel.ContestBindingModel.ContestRequestMap != null)
                {
                    NotificationState = !NotificationState;
                    Models.ContestModel.ContestBindingModel.ContestRequestMap.ReceiveNotifications = NotificationState;

                    // The bool payload is the state just written to the map, so subscribers
                    // receive the new setting.
                    MessagingCenter.Send<object, bool>(this, MessagingEvents.ToggleDeckNotification, NotificationState);
                }
                else
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                (PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService).TrackException(ex, null);
            }
        }

        /// <summary>
        /// Both selection views must be assigned before any path that calls this:
        /// ClearSelectedCommand, ChangeOrder and ChangeRarity.
        /// </summary>
        private void HideAll()
        {
            if (DeckPersonSelected.IsVisible)
            {
                DeckPersonSelected.Hide();
            }
            if (DeckInventoryPersonSelected.IsVisible)
            {
                DeckInventoryPersonSelected.Hide();
            }
        }

        /// <summary>
        /// Hides any open selection, waits 250 ms, then builds a sorted copy of InventoryPersons
        /// from SortBy and SortByOrder. Until changed is set, each key forces its own direction:
        /// Latest, GP and Upgrade sort descending, while Average, Name and Team sort ascending. For
        /// example, SortBy GP with changed false gives Descending even if Ascending was showing.
        /// </summary>
        private async Task ChangeOrder()
        {
            HideAll();
            await Task.Delay(250);
            List<DeckInventoryPersonBindingModel> models = null;
            if (!changed)
            {
                if (SortBy == DeckSortBy.Latest || SortBy == DeckSortBy.GP || SortBy == DeckSortBy.Upgrade)
                {
                    SortByOrder = DeckSortByOrder.Descending;
                }
                else
                {
                    SortByOrder = DeckSortByOrder.Ascending;
                }
            }

            switch (SortByOrder)
            {
                case DeckSortByOrder.Descending:
                    switch (SortBy)
                    {
                        case DeckSortBy.Average:
                            models = InventoryPersons.OrderByDescending(p => p.Average).ToList();
                            break;
                        case DeckSortBy.Name:
                            models = InventoryPersons.OrderByDescending(p => p.Name).ToList();
                            break;
                        case DeckSortBy.GP:
                            // Descending GP lists upgradeable persons first, each group ordered by
                            // falling GoalPoints. Upgradeable ones are taken in ascending GP order
                            // and each is inserted at the front, which reverses them back. With
                            // upgradeable 30 and 10 and non-upgradeable 50, models starts as [50];
                            // inserting 10 and then 30 gives [30, 10, 50].
                            models = InventoryPersons.Where(p => !p.Upgradeable).OrderByDescending(p => p.GoalPoints).ToList();
                            foreach (var model in InventoryPersons.OrderByDescending(p => p.GoalPoints).Where(p => p.Upgradeable).Reverse())
                            {
                                models.Insert(0, model);
                            }
                            break;
                        case DeckSortBy.Team:
                            models = InventoryPersons.OrderByDescending(p => p.Team).ToList();
                            break;
                        case DeckSortBy.Upgrade:
                            // Descending on the bool puts upgradeable persons first; the ascending
                            // case below puts them last.
                            models = InventoryPersons.OrderByDescending(p => p.Upgradeable).ToList();
                            break;
                        case DeckSortBy.Latest:
                            // Latest reverses the current order in both directions, so each run
                            // flips the list instead of sorting it.
                            models = InventoryPersons.Reverse().ToList();
                            break;
                    }
                    break;
                case DeckSortByOrder.Ascending:
                    switch (SortBy)
                    {
                        case DeckSortBy.Average:
                            models = InventoryPersons.OrderBy(p => p.Average).ToList();
                            break;
                        case DeckSortBy.Name:
                            models = InventoryPersons.OrderBy(p => p.Name).ToList();
                            break;
                        case DeckSortBy.GP:
                            // Ascending GP does not group by upgradeability; it is a plain sort on
                            // GoalPoints.
                            models = InventoryPersons.OrderBy(p => p.GoalPoints).ToList();
                            break;
                        case DeckSortBy.Team:
                            models = InventoryPersons.OrderBy(p => p.Team).ToList();
                            break;
                        case DeckSortBy.Upgrade:
                            models = InventoryPersons.OrderBy(p => p.Upgradeable).ToList();
                            break;
                        case DeckSortBy.Latest:
                            models = InventoryPersons.Reverse().ToList();
                            break;
                    }
                    break;
            }

            // A new collection is assigned, so the binding sees a property change. Clearing
            // InventoryIsLoading ends the guard set by SortByChange, SortByAscendingChange or
            // ChangeRarity.
            InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(models.ToList());
            InventoryIsLoading = false;
        }

        /// <summary>
        /// Returns while a sort is running. Otherwise steps SortBy through Average, Name, GP, Team,
        /// Upgrade and back to Average. Latest appears only as a starting value, since no step
        /// leads back to it.
        /// </summary>
        private async Task SortByChange()
        {
            if (InventoryIsLoading)
            {
                return;
            }
            InventoryIsLoading = true;

            switch (SortBy)
            {
                case DeckSortBy.Latest:
                    SortBy = DeckSortBy.Average;
                    break;
                case DeckSortBy.Average:
                    SortBy = DeckSortBy.Name;
                    break;
                case DeckSortBy.Name:
                    SortBy = DeckSortBy.GP;
                    break;
                case DeckSortBy.GP:
                    SortBy = DeckSortBy.Team;
                    break;
                case DeckSortBy.Team:
                    SortBy = DeckSortBy.Upgrade;
                    break;
                case DeckSortBy.Upgrade:
                    SortBy = DeckSortBy.Average;
                    break;
            }

            await ChangeOrder();
        }

        /// <summary>
        /// Returns while a sort is running. Otherwise flips SortByOrder and sets changed, so from
        /// then on ChangeOrder keeps the user's direction for every key.
        /// </summary>
        private async Task SortByAscendingChange()
        {
            if (InventoryIsLoading)
            {
                return;
            }
            InventoryIsLoading = true;
            changed = true;
            switch (SortByOrder)
            {
                case DeckSortByOrder.Descending:
                    SortByOrder = DeckSortByOrder.Ascending;
                    break;
                case DeckSortByOrder.Ascending:
                    SortByOrder = DeckSortByOrder.Descending;
                    break;
            }

            await ChangeOrder();
        }

        /// <summary>
        /// Marks the chosen level active and rebuilds InventoryPersons from AllList. All restores
        /// the full list and re-sorts it with the current key. Any other rarity keeps the first 20
        /// matching persons in AllList order, without sorting. For example, Gold with 35 gold
        /// persons in AllList shows the first 20 of them.
        /// </summary>
        private async Task ChangeRarity(RarityBindingModel model)
        {
            HideAll();
            InventoryIsLoading = true;
            SortRarity = model.Rarity;
            // Clearing every level first leaves only the passed model active.
            RarityLevels.ForEach(r => r.IsActive = false);
            model.IsActive = true;
            if (AllList != null)
            {
                InventoryIsLoading = true;
                await Task.Delay(50);

                List<DeckInventoryPersonBindingModel> personList = new List<DeckInventoryPersonBindingModel>();
                if (model.Rarity == PersonRarity.All)
                {
                    InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(AllList);
                    // ChangeOrder sorts the current InventoryPersons, here the full list, and the
                    // sorted result is kept for the assignment below. Latest keeps AllList's order.
                    if (SortBy != DeckSortBy.Latest)
                    {
                        await ChangeOrder();
                    }
                    personList = InventoryPersons.ToList();
                }
                else
                {
                    // Filters by SortRarity, which was set from model.Rarity above.
                    personList = AllList.Where(person => person.RarityType == SortRarity).Take(20).ToList();
                }
                InventoryIsLoading = false;
                InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(personList);
            }
            InventoryIsLoading = false;
            // Computed from the list now shown, so after a rarity filter only those persons count:
            // true when any of them is upgradeable and not legacy.
            UpgradeAllVisible = this.InventoryPersons.Where(p => p.Upgradeable && !p.IsLegacy).Any();
        }
    }
}
