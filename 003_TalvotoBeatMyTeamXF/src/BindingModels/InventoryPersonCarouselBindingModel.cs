/*
 * Holds the list state and commands for an inventory carousel of persons: a sort key, a sort
 * direction, a rarity filter and a name search. The sort commands cycle SortBy or flip
 * SortByOrder, then ChangeOrder re-sorts the current PersonsTest contents. ChangeRarity and
 * SearchPersons instead rebuild PersonsTest from UnFilteredPersons. IsLoading is set before a sort
 * starts and cleared by ChangeOrder, so a second sort tap is ignored while one is running.
 * UnFilteredPersons and InventoryPersonSelected are assigned from outside, and the commands use
 * them. Most paths hide InventoryPersonSelected first, and the sort and rarity paths send
 * InventoryPersonScrollReset through MessagingCenter.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class InventoryPersonCarouselBindingModel : BindingModelBase
    {
        /// <summary>
        /// Becomes true once the user flips the direction by hand, and nothing here sets it back.
        /// After that, ChangeOrder keeps the chosen SortByOrder instead of applying each key's
        /// default direction.
        /// </summary>
        private bool changed;
        private string _detail;
        private bool _isLoading;
        private DeckSortBy _sortBy;
        private string _sortByText;
        private bool _showMoreVisible;
        /// <summary>
        /// The current rarity filter; none means all rarities. ChangeRarity sets it and
        /// SearchPersons reads it.
        /// </summary>
        public PersonRarity SortRarity { get; set; }
        private bool _sortRarityVisible;
        private string _EntrySearchPlayer;
        private DeckSortByOrder _sortByOrder;
        private DelegateCommand _clearSelectedCommand;
        private DelegateCommand _searchPersonEntryChangedCommand;
        /// <summary>
        /// The commands call Hide on this view and read IsVisible or IsEnabled from it, so it must
        /// be assigned before any of them run.
        /// </summary>
        public Views.InventoryPersonSelected InventoryPersonSelected { get; set; }
        /// <summary>
        /// The full source list. ChangeRarity and SearchPersons always start from it, so a new
        /// filter replaces the previous one instead of narrowing it.
        /// </summary>
        public IList<InventoryPersonTestBinding> UnFilteredPersons;
        public ObservableCollection<RarityBindingModel> RarityLevels { get; }
        public DelegateCommand BuyCoinsCommand { get; }
        /// <summary>
        /// Holds the last search result only, and is replaced on each search.
        /// </summary>
        public ObservableCollection<InventoryPersonTestBinding> FilteredPersons { get; private set; }
        private ObservableCollection<InventoryPersonTestBinding> _persons;
        private bool _UpgradeAllVisible;

        public string Detail
        {
            get => _detail;
            set => SetProperty(ref _detail, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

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
        public bool SortRarityVisible
        {
            get => _sortRarityVisible;
            set => SetProperty(ref _sortRarityVisible, value);
        }
        public string EntrySearchPlayer
        {
            get => _EntrySearchPlayer;
            set => SetProperty(ref _EntrySearchPlayer, value);
        }

        public DeckSortByOrder SortByOrder
        {
            get => _sortByOrder;
            set => SetProperty(ref _sortByOrder, value);
        }

        public bool UpgradeAllVisible
        {
            get => _UpgradeAllVisible;
            set => SetProperty(ref _UpgradeAllVisible, value);
        }
        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public DelegateCommand ClearSelectedCommand => _clearSelectedCommand ?? (_clearSelectedCommand = new DelegateCommand(() => InventoryPersonSelected.Hide()));
        public DelegateCommand NavigateUpgradeAllCommand { get; }

        /// <summary>
        /// Runs SearchPersons with whatever EntrySearchPlayer holds at that moment.
        /// </summary>
        public DelegateCommand SearchPersonEntryChangedCommand => _searchPersonEntryChangedCommand ?? (_searchPersonEntryChangedCommand = new DelegateCommand(SearchPersons));

        /// <summary>
        /// The list that is shown. Each operation assigns a new collection here rather than editing
        /// the existing one in place.
        /// </summary>
        public ObservableCollection<InventoryPersonTestBinding> PersonsTest
        {
            get => _persons;
            set => SetProperty(ref _persons, value);
        }

        public DelegateCommand SortByCommand { get; }
        public DelegateCommand SortByOrderCommand { get; }
        public DelegateCommand SortRarityShowCommand { get; }
        public DelegateCommand<RarityBindingModel> SortRarityCommand { get; }

        public InventoryPersonCarouselBindingModel()
        {
            // The filter options, with none first and active, so no rarity filter applies at
            // start.
            RarityLevels = new ObservableCollection<RarityBindingModel>
            {
                new RarityBindingModel {Rarity = PersonRarity.none, IsActive = true},
                new RarityBindingModel {Rarity = PersonRarity.landmark},
                new RarityBindingModel {Rarity = PersonRarity.gold},
                new RarityBindingModel {Rarity = PersonRarity.silver},
                new RarityBindingModel {Rarity = PersonRarity.bronze},
                new RarityBindingModel {Rarity = PersonRarity.common}
            };

            // These commands start the async work and return. Only the IsLoading checks in
            // SortByChange and SortByAscendingChange stop a second sort from overlapping the
            // first.
            SortByCommand = new DelegateCommand(async () => { await SortByChange(); });
            SortByOrderCommand = new DelegateCommand(async () => { await SortByAscendingChange(); });
            SortRarityShowCommand = new DelegateCommand(() => { SortRarityVisible = !SortRarityVisible; });
            SortRarityCommand = new DelegateCommand<RarityBindingModel>(async o => { await ChangeRarity(o); });

            // Both commands only broadcast a message with this instance as sender; subscribers
            // elsewhere do the work.
            BuyCoinsCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send<object>(this, MessagingEvents.BuyMissingCoins);
            });
            NavigateUpgradeAllCommand = new DelegateCommand(() =>
            {
                MessagingCenter.Send<object>(this, MessagingEvents.NavigateUpgradeAll);
            });
        }


        /// <summary>
        /// Builds a new sorted PersonsTest from the current PersonsTest order, resets the scroll
        /// and clears IsLoading. Callers set IsLoading to true before calling it.
        /// </summary>
        private async Task ChangeOrder()
        {
            if (InventoryPersonSelected.IsEnabled)
            {
                InventoryPersonSelected.Hide();
            }

            await Task.Delay(250);

            List<InventoryPersonTestBinding> copyList = null;
            // Until the user flips the direction, each key gets its default: Latest, GP and
            // Upgrade sort descending, while Average, Name and Team sort ascending. For example,
            // cycling from Name to GP switches the direction to Descending.
            if (!changed)
            {
                if (SortBy == DeckSortBy.Latest || SortBy == DeckSortBy.GP ||
                    SortBy == DeckSortBy.Upgrade)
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
                            copyList = PersonsTest.OrderByDescending(p => p.Average).ToList();
                            break;

                        case DeckSortBy.Name:
                            copyList = PersonsTest.OrderByDescending(p => p.Name).ToList();
                            break;

                        case DeckSortBy.GP:
                            copyList = PersonsTest.OrderByDescending(p => p.GoalPoints).ToList();
                            break;

                        case DeckSortBy.Team:
                            copyList = PersonsTest.OrderByDescending(p => p.Team).ToList();
                            break;

                        case DeckSortBy.Upgrade:
                            copyList = PersonsTest.OrderByDescending(p => p.Upgradeable).ToList();
                            break;

                        case DeckSortBy.Latest:
                            // Latest reverses the current sequence in both directions, so each
                            // call flips the list instead of sorting by a field.
                            copyList = PersonsTest.Reverse().ToList();
                            break;
                    }
                    break;
                case DeckSortByOrder.Ascending:
                    switch (SortBy)
                    {
                        case DeckSortBy.Average:
                            copyList = PersonsTest.OrderBy(p => p.Average).ToList();
                            break;

                        case DeckSortBy.Name:
                            copyList = PersonsTest.OrderBy(p => p.Name).ToList();
                            break;

                        case DeckSortBy.GP:
                            copyList = PersonsTest.OrderBy(p => p.GoalPoints).ToList();
                            break;

                        case DeckSortBy.Team:
                            copyList = PersonsTest.OrderBy(p => p.Team).ToList();
                            break;

                        case DeckSortBy.Upgrade:
                            copyList = PersonsTest.OrderBy(p => p.Upgradeable).ToList();
                            break;

                        case DeckSortBy.Latest:
                            copyList = PersonsTest.Reverse().ToList();
                            break;
                    }
                    break;
            }

            PersonsTest =
                new ObservableCollection<InventoryPersonTestBinding>(copyList);

            // Sent after the new list is assigned, so the reset applies to the re-sorted items.
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);

            IsLoading = false;
        }

        /// <summary>
        /// Advances the key Latest→Average→Name→GP→Team→Upgrade→Average. Latest is only a starting
        /// value, because the cycle never returns to it. Ignored while a sort is running.
        /// </summary>
        private async Task SortByChange()
        {
            if (IsLoading)
                return;

            IsLoading = true;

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
        /// Flips the direction and sets changed, so that this ChangeOrder call and later ones keep
        /// the direction the user chose.
        /// </summary>
        private async Task SortByAscendingChange()
        {
            if (IsLoading)
                return;

            IsLoading = true;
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
        /// Applies a rarity filter straight from UnFilteredPersons. The result keeps the source
        /// order and drops any name search, so the current SortBy is not applied.
        /// </summary>
        private async Task ChangeRarity(RarityBindingModel model)
        {
            if (InventoryPersonSelected.IsVisible)
            {
                InventoryPersonSelected.Hide();
            }

            SortRarity = model.Rarity;
            // Leaves exactly one rarity option marked active: the one passed in.
            RarityLevels.ForEach(r => r.IsActive = false);
            model.IsActive = true;

            // With no source list, only the active marker, SortRarity and the scroll reset change.
            if (UnFilteredPersons != null)
            {
                IsLoading = true;
                await Task.Delay(50);

                var persons = new List<InventoryPersonTestBinding>();

                if (model.Rarity == PersonRarity.none)
                {
                    persons = UnFilteredPersons.ToList();
                }
                else
                {
                    // Compares the person's RarityType enum with SortRarity. SearchPersons
                    // compares the Rarity string instead.
                    persons = UnFilteredPersons.Where(person => person.RarityType == SortRarity)
                        .ToList();
                }

                IsLoading = false;
                PersonsTest = new ObservableCollection<InventoryPersonTestBinding>(persons);
            }
            MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonScrollReset);
        }

        /// <summary>
        /// Matches the search text case-insensitively as a substring of FirstName or LastName. It
        /// then sorts by the current key, always descending whatever SortByOrder says; Latest keeps
        /// the source order. Finally it applies the rarity filter and writes the match count into
        /// Detail.
        /// </summary>
        private void SearchPersons()
        {
            if (InventoryPersonSelected.IsVisible)
            {
                InventoryPersonSelected.Hide();
            }

            string entrySearch = EntrySearchPlayer.ToLowerInvariant();

            var persons = UnFilteredPersons.Where(person =>
                person.FirstName.ToLowerInvariant().Contains(entrySearch) ||
                person.LastName.ToLowerInvariant().Contains(entrySearch));

            switch (SortBy)
            {
                case DeckSortBy.Average:
                    persons = persons.OrderByDescending(p => p.Average);
                    break;

                case DeckSortBy.Name:
                    persons = persons.OrderByDescending(p => p.Name);
                    break;

                case DeckSortBy.GP:
                    persons = persons.OrderByDescending(p => p.GoalPoints);
                    break;

                case DeckSortBy.Team:
                    persons = persons.OrderByDescending(p => p.Team);
                    break;

                case DeckSortBy.Upgrade:
                    persons = persons.OrderByDescending(p => p.Upgradeable);
                    break;
            }

            // none and legendary skip the filter. Otherwise the person's Rarity string is compared
            // with the enum name ignoring case; for example, SortRarity gold keeps a person whose
            // Rarity is "Gold".
            if (SortRarity != PersonRarity.none && SortRarity != PersonRarity.legendary)
            {
                persons = persons.Where(person => person.Rarity.ToLowerInvariant() ==
                                                  SortRarity.ToString().ToLowerInvariant());
            }

            // Runs the query once, so the collections below and Count work on a fixed result.
            persons = persons.ToList();

            // FilteredPersons keeps the result. PersonsTest gets its own collection built from it,
            // so the two can change independently.
            FilteredPersons = new ObservableCollection<InventoryPersonTestBinding>(persons);
            PersonsTest = new ObservableCollection<InventoryPersonTestBinding>(FilteredPersons);
            // Shows matches over the unfiltered total, e.g. "4 / 20" for four matches out of
            // twenty.
            Detail = $"{persons.Count()} / {UnFilteredPersons.Count}";
        }
    }
}
