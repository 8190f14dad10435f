/*
 * Handles the deck screen's bulk actions: upgrading every eligible inventory person, loading
 * matches and the contest request map, auto-filling the deck, starting a training contest, and
 * merging updated cards into the carousel lists. The methods share Model.PersonCarouselModel,
 * whose InventoryPersons, DeckPersons and AllList they read and rewrite in place. They report to
 * the page through MessagingCenter, using the loading flag and an error modal. CanExecute and
 * Model.IsAutoSelect block commands from running again while a run is in progress. PersonRefresh
 * turns the loading flag on and relies on GetRequestMap to turn it off.
 */
using Talvoto.BeatMyTeam.API.DTOs.ContestService;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Talvoto.BeatMyTeam.XF.Views.Components.Inventory;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using MatchEvent = Talvoto.BeatMyTeam.API.DTOs.ContestService.MatchEventDto;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        /// <summary>
        /// Upgrades all eligible persons to max level in one server call. It then branches on the
        /// returned status. The finally block clears the loading flag on every exit, including the
        /// early return on a null result and any status other than the two handled, which shows
        /// nothing.
        /// </summary>
        async Task UpgradeAll()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                // Only upgradeable persons that are neither legacy nor at max level qualify. The
                // same id list is used for the upgrade, the cost query and the cache refresh.
                var upgradeableIds = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable && !p.IsLegacy && !p.IsMaxLevel).Select(p => p.Id).ToList();
                var result = await _inventoryService.UpgradePersonsToMaxAsync(new UpgradeInventoryPersonsToMaxDto
                {
                    UserId = Settings.UserInfo.Id,
                    InventoryPersonIds = upgradeableIds
                });

                if (result == null)
                {
                    _telemetryService.TrackException(new Exception($"result is null for _inventoryService.UpgradePersonsToMaxAsync : 'userid':{Settings.UserInfo.Id}"));
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                    return;
                }

                if (result.Status == UpgradeInventoryPersonsToMaxStatus.Success)
                {
                    // Only the ids that were sent are refreshed from the cache. Each refreshed
                    // person then replaces its carousel entry through UpdatePersonModel, so the
                    // new levels show without reloading the whole list.
                    var upgradedInventoryPersons = await _inventoryPersonsCachingService.Refresh(upgradeableIds);
                    foreach (var person in upgradedInventoryPersons)
                    {
                        UpdatePersonModel(new InventoryPersonTestBinding(person));
                    }

                    // Hides the upgrade-all button, closes the upgrade-all page and then opens a
                    // popup with the goal points earned.
                    Model.PersonCarouselModel.UpgradeAllVisible = false;
                    await _navigationService.BackNavigate("InventoryUpgradeAll");
                    await _navigationService.Navigate(new InventoryUpgradeAllGPs(result.GoalPointsEarned.Value), PageType.Popup);
                }
                else if (result.Status == UpgradeInventoryPersonsToMaxStatus.NotEnoughCoins)
                {
                    // On a coin shortfall, the server is asked for the total coin cost of
                    // upgrading the same ids.
                    var missingCoinsTotal = await _inventoryService.UpgradePersonsToMaxAmountAsync(new UpgradeInventoryPersonsToMaxDto
                    {
                        UserId = Settings.UserInfo.Id,
                        InventoryPersonIds = upgradeableIds.ToList()
                    });

                    // The shortfall is the total cost minus the user's coins. For example, a cost
                    // of 1200 with 900 coins gives MissingCoins 300, which is then converted to a
                    // diamond price.
                    Model.MissingCoins = missingCoinsTotal - Settings.UserInfo.Coins;
                    Model.DiamondCost = Converter.ConvertCoinsToDiamonds(Model.MissingCoins);

                    await _navigationService.BackNavigate("InventoryUpgradeAll");
                    // BuyCoinCommand is passed into the popup so the user can buy the missing
                    // coins from there.
                    await _navigationService.Navigate(new MissingCoins(Model.MissingCoins, Model.DiamondCost, BuyCoinCommand), PageType.Popup);
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }
            finally
            {
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
            }
        }

        /// <summary>
        /// Loads the combination's matches into Model.Matches. When the service returns null,
        /// Model.Matches is left as it was.
        /// </summary>
        async Task GetMatches()
        {
            var matches = await _matchesService.Get(Model.ContestBindingModel.CombinationId);

            if (matches != null)
            {
                var matchesBind = new ObservableCollection<MatchBindingModel>();

                var sourceMatches = matches.ToList();

                for (int i = 0; i < sourceMatches.Count(); i++)
                {
                    var events = new List<MatchEvent>();

                    // Events are fetched only for non-training contests whose combination is
                    // neither Active nor Scheduled. In every other case each match gets an empty
                    // event list.
                    if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training &&
                       Model.ContestBindingModel.CombinationStatus != CombinationStatus.Active &&
                       Model.ContestBindingModel.CombinationStatus != CombinationStatus.Scheduled)
                    {
                        // One event request is made per match, awaited one after another, so the
                        // wait grows with the number of matches.
                        events = (await _matchesService.GetEvents(sourceMatches[i].Id)).ToList();
                    }

                    var match = new MatchBindingModel(sourceMatches[i], events, Model.ContestBindingModel.ContestRequestMap);
                    matchesBind.Add(match);
                }

                // The whole collection is swapped in at once rather than filled item by item on
                // the bound list.
                Model.Matches = matchesBind;
            }
        }


        /// <summary>
        /// Fills the deck's empty slots from undeployed inventory persons. IsAutoSelect rejects a
        /// second call while one is running. The flag is reset after the catch, so a failed run
        /// still clears it.
        /// </summary>
        async Task AutoSelect()
        {
            try
            {
                if (Model.IsAutoSelect)
                {
                    return;
                }
                Model.IsAutoSelect = true;

                Model.IsDeckChanged = true;
                // Only inventory persons not yet in the deck are candidates.
                var persons = Model.PersonCarouselModel.InventoryPersons.Where(p => !p.Added).ToList();
                if (persons != null)
                {
                    // The current captain is cleared on both the deck card and its inventory
                    // entry, so the new fill ends with a single captain.
                    var existingCaptainInDeck = Model.PersonCarouselModel.DeckPersons.Where(c => c.Captain).FirstOrDefault();
                    if (existingCaptainInDeck != null)
                    {
                        existingCaptainInDeck.Captain = false;
                        var existingCaptainInPersons = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Id == existingCaptainInDeck.Id).FirstOrDefault();
                        if (existingCaptainInPersons != null)
                        {
                            existingCaptainInPersons.Captain = false;
                        }
                    }

                    // Players are every non-Epic person, ranked by GoalPoints times Average; for
                    // example 10 × 2.5 = 25 ranks above 20 × 1.0 = 20. Coaches are Epic persons
                    // ranked by GoalPoints alone. Rarity is compared against the translated Epic
                    // title.
                    var playerSortedList = (persons.Where(p => p.Rarity != Translations.Get("Person_Rarity_Epic_Title") && !p.Added)).OrderByDescending(p => p.GoalPoints * p.Average).ToList();
                    var coachSortedList = (persons.Where(p => p.Rarity == Translations.Get("Person_Rarity_Epic_Title"))).OrderByDescending(p => p.GoalPoints).ToList();

                    HideAll();

                    // The booster highlight is set only when the deck held no added cards before
                    // this fill.
                    if (Model.PersonCarouselModel.DeckPersons.Where(p => p.Added).Count() == 0)
                    {
                        Model.IsBoosterFlashed = true;
                    }

                    // Once no empty slot is left, the remaining ranked players are passed over
                    // without changes.
                    for (int i = 0; i < playerSortedList.Count; i++)
                    {
                        // Skip(1) keeps slot 0 out of the player fill, because that slot takes the
                        // coach below. Each pass fills the first remaining deck card that is still
                        // an empty slot (PlayerCard).
                        var cardToFill = Model.PersonCarouselModel.DeckPersons.Skip(1).FirstOrDefault(person => person.CardType == CardType.PlayerCard);

                        if (cardToFill != null)
                        {
                            // The top-ranked player becomes captain, flagged on the deck card and
                            // on the inventory entry.
                            if (i == 0)
                            {
                                cardToFill.Captain = true;
                                playerSortedList[i].Captain = true;
                            }

                            cardToFill.Update(playerSortedList[i]);
                            // Spaces each slot fill 50 ms apart.
                            await Task.Delay(50);
                        }

                    }

                    // The best coach goes into slot 0, but only while that slot is still empty.
                    if (coachSortedList.Count > 0 && Model.PersonCarouselModel.DeckPersons[0].CardType == CardType.PlayerCard)
                    {
                        coachSortedList[0].Coach = true;
                        Model.PersonCarouselModel.DeckPersons[0].Update(coachSortedList[0]);
                    }

                    // If slot 1 is not an empty slot and no deck card is captain yet, slot 1
                    // is made captain. Its inventory entry is also flagged when that entry can be
                    // found.
                    if (Model.PersonCarouselModel.DeckPersons[1].CardType != CardType.PlayerCard)
                    {
                        // This fallback makes slot 1 captain only when the player loop assigned
                        // none, for example when the first player found no empty slot.
                        var deckCaptain = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(p => p.Captain);

                        if (deckCaptain == null)
                        {
                            var deckCap = Model.PersonCarouselModel.DeckPersons[1];
                            deckCap.Captain = true;
                            var invCap = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(ip => ip.Id == deckCap.Id);
                            if (invCap != null)
                            {
                                invCap.Captain = true;
                            }
                        }
                    }

                    // Once the slots are filled, the added flags and training state are
                    // recomputed, the action counter is bumped and the deck is saved. Automatic
                    // boosters are activated only outside training contests.
                    CheckPersonsIsAdded();
                    CheckStartTraining();

                    _actions++;

                    await Save(true);

                    if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                    {
                        ActivateAutomaticBoosters();
                    }
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            Model.IsAutoSelect = false;
        }

        /// <summary>
        /// Blocks commands and shows the loading indicator, then reloads the request map.
        /// GetRequestMap clears the loading flag on every path, since it catches its own
        /// exceptions.
        /// </summary>
        async Task PersonRefresh()
        {
            CanExecute = false;

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            await GetRequestMap();

            CanExecute = true;
        }

        async Task GetRequestMap()
        {
            try
            {
                // Model is initialised when no contest is bound, so ContestRequestId below can be
                // read.
                if (Model.ContestBindingModel == null)
                {
                    Model.Init();
                }

                var requestMap = await _crMapCachingService.Search(Model.ContestBindingModel.ContestRequestId);

                if (requestMap != null)
                {
                    // SetMap is awaited before SetContestPackStatus runs. A null map shows the
                    // error modal instead.
                    await SetMap(requestMap);
                    SetContestPackStatus();
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Closes the current page first, then switches to the booster tab.
        /// </summary>
        async Task ChangeBoosterTab()
        {
            await _navigationService.BackNavigate();
            ShowBoosters();
        }

        /// <summary>
        /// Starts a training contest only when a connection is available; otherwise it just toggles
        /// CanExecute. The join animation starts before the deck is saved and the contest started.
        /// The new JoinContest page's view model is subscribed before the page is handed to the
        /// RunTraining message.
        /// </summary>
        async Task RunVirtualContest()
        {
            CanExecute = false;

            if (_connectionService.IsInternetConnectionAvailable)
            {
                _iJoinAnimationService.StartTrainingLoop();
                await Save(false);
                await StartVirtualContest();

                var joinContestPage = new JoinContest();
                (joinContestPage.BindingContext as ViewModelBase).Subscribe();

                MessagingCenter.Send<object, JoinContest>(this, MessagingEvents.RunTraining, joinContestPage);
            }
            CanExecute = true;
        }

        /// <summary>
        /// Merges changed cards into InventoryPersons and AllList. The person data comes from the
        /// cached players and coaches of the contest's competition. Any exception is only sent to
        /// telemetry, with no modal shown.
        /// </summary>
        async Task UpdateDeckPersons(List<CardDto> cardDtos)
        {
            try
            {
                var competition = _competitionsCachingService.Get()
                    .FirstOrDefault(c => c.Id == Model.ContestBindingModel.ContestRequestMap.Competition.Id);

                // Coaches are appended to the player list, so one lookup by id covers both kinds.
                var players = _inventoryPersonsCachingService.GetPlayers(Model.TeamIds.ToArray(), competition.Id, competition.HasDynamicPlayerPool).ToList();
                var coaches = _inventoryPersonsCachingService.GetCoaches(competition.Id).ToList();
                players.AddRange(coaches);

                // Sorting and the rarity filter are reset to their defaults, so that insert
                // positions below are computed against the unfiltered, descending list.
                if (Model.PersonCarouselModel.SortRarityVisible)
                {
                    Model.PersonCarouselModel.SortRarityVisible = false;
                }

                if (Model.PersonCarouselModel.SortByOrder == DeckSortByOrder.Ascending)
                {
                    Model.PersonCarouselModel.SortByOrder = DeckSortByOrder.Descending;
                }

                if (Model.PersonCarouselModel.SortRarity != PersonRarity.All)
                {
                    Model.PersonCarouselModel.SortRarity = PersonRarity.All;

                    Model.PersonCarouselModel.RarityLevels.ForEach(r => r.IsActive = false);
                    Model.PersonCarouselModel.RarityLevels[0].IsActive = true;

                    // With the filter cleared, InventoryPersons is rebuilt from AllList ordered by
                    // descending Average, and only the first rarity level is active.
                    Model.PersonCarouselModel.InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(Model.PersonCarouselModel.AllList.OrderByDescending(p => p.Average).ToList());
                }

                await Task.Delay(250);

                foreach (var person in cardDtos)
                {
                    // Cards whose person is not in the competition pool are skipped, but the 100
                    // ms pause below still runs for them.
                    var player = players.Where(p => p.Id == person.InventoryPersonDetails.Id).FirstOrDefault();

                    if (player != null)
                    {
                        var existing = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Id == person.InventoryPersonDetails.Id).FirstOrDefault();

                        if (existing != null)
                        {
                            // An existing entry is replaced at the same index by a fresh model,
                            // with its Added and Captain flags carried over.
                            var newPerson = new DeckInventoryPersonBindingModel(player);

                            var index = Model.PersonCarouselModel.InventoryPersons.IndexOf(existing);

                            newPerson.Added = existing.Added;
                            newPerson.Captain = existing.Captain;

                            Model.PersonCarouselModel.InventoryPersons.Remove(existing);
                            Model.PersonCarouselModel.InventoryPersons.Insert(index, newPerson);
                        }
                        else
                        {
                            // A new person switches the sort to Latest. Coaches go to the top;
                            // players go right after the current coaches. For example, with 2
                            // coaches a new player is inserted at index 2.
                            Model.PersonCarouselModel.SortBy = DeckSortBy.Latest;
                            var newPerson = new DeckInventoryPersonBindingModel(player);
                            var inventoryCoaches = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Coach).ToList();

                            if (newPerson.Coach)
                            {
                                Model.PersonCarouselModel.InventoryPersons.Insert(0, newPerson);
                            }
                            else
                            {
                                Model.PersonCarouselModel.InventoryPersons.Insert(inventoryCoaches.Count(), newPerson);
                            }
                        }

                        // AllList replaces the matching old entry in place, with its flags carried
                        // over, or gets a fresh copy. This keeps one entry per id, so a later
                        // filter reset does not bring back stale or duplicate cards.
                        var addedPerson = Model.PersonCarouselModel.AllList.Where(p => p.Id == person.InventoryPersonDetails.Id).FirstOrDefault(); ;
                        var newAddedPerson = new DeckInventoryPersonBindingModel(player);
                        if (addedPerson != null)
                        {
                            var allIndex = Model.PersonCarouselModel.AllList.IndexOf(addedPerson);
                            newAddedPerson.Added = addedPerson.Added;
                            newAddedPerson.Coach = addedPerson.Coach;
                            newAddedPerson.Captain = addedPerson.Captain;
                            Model.PersonCarouselModel.AllList.RemoveAt(allIndex);
                            Model.PersonCarouselModel.AllList.Insert(allIndex, newAddedPerson);
                        }
                        else
                        {
                            Model.PersonCarouselModel.AllList.Add(newAddedPerson);
                        }
                    }

                    await Task.Delay(100);
                }

                // Once every card is merged, the UI is refreshed and DeckInventoryUpdated is sent
                // so listeners can react.
                UpdatePersonUI();
                MessagingCenter.Send<object>(this, MessagingEvents.DeckInventoryUpdated);
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }
    }
}
