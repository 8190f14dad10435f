/*
 * Edits a contest deck and sends it to the server. Double-tap handlers add or remove person and
 * booster cards. Removing a booster returns a copy to the inventory and shifts the later deck
 * slots to close the gap. Save collects the deck's card ids and sends them to the contest service,
 * then updates and caches the contest request map. Join signs the user up for the contest, and
 * ToggleNotification updates notification preferences. The handlers share the Model, the
 * CanExecute and busy flags, and the _actions counter, which Save reads to decide whether anything
 * needs sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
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
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        /// <summary>
        /// Removes a booster from its deck slot, returns one copy to the matching inventory entry
        /// and closes the gap in the slots. The argument is either the deck slot itself or the
        /// inventory entry whose Id matches a slot. CanExecute stays false for the whole removal,
        /// which blocks other commands until it ends.
        /// </summary>
        private async Task RemoveBooster(object obj)
        {

            Model.IsDeckChanged = true;
            CanExecute = false;
            try
            {

                DeckBoosterBindingModel deckModel = null;
                var index = 0;

                // The test is on the exact type, so an instance of a subclass goes to the
                // inventory branch below.
                if (obj.GetType() == typeof(DeckBoosterBindingModel))
                {
                    deckModel = (DeckBoosterBindingModel)obj;
                    index = Model.BoosterCarouselModel.DeckBoosters.IndexOf(deckModel);

                    var inventoryModel = Model.BoosterCarouselModel.InventoryBoosters
                        .FirstOrDefault(b => b.Id == deckModel.Id);

                    // Only the branch for a deck slot plays the remove animation. It uses the
                    // inventory entry's position, not the deck slot's position.
                    await Model.BoosterCarouselModel.DeckBoosterSelected
                        .RemoveAnimation(Model.BoosterCarouselModel.InventoryBoosters.IndexOf(inventoryModel));

                    inventoryModel.Copies = inventoryModel.Copies + 1;
                    inventoryModel.Added = false;
                    Model.BoostersCount += 1;
                    IncrementCachedBooster(inventoryModel.Id);
                    MessagingCenter.Send<object, long>(this, MessagingEvents.OnBoosterRemoved, inventoryModel.Id);
                }
                else
                {
                    // The inventory entry is matched to its deck slot by Id. Neither branch checks
                    // for a missing match, so a lookup that finds nothing throws inside the try
                    // and is only reported to telemetry.
                    deckModel = Model.BoosterCarouselModel.DeckBoosters.FirstOrDefault(b => b.Id == ((DeckInventoryBoosterBindingModel)obj).Id);
                    var inventoryModel = Model.BoosterCarouselModel.InventoryBoosters
                        .FirstOrDefault(b => b.Id == deckModel.Id);

                    index = Model.BoosterCarouselModel.DeckBoosters.IndexOf(deckModel);
                    inventoryModel.Copies = inventoryModel.Copies + 1;
                    inventoryModel.Added = false;
                    Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Hide();
                    IncrementCachedBooster(inventoryModel.Id);
                    MessagingCenter.Send<object, long>(this, MessagingEvents.OnBoosterRemoved, inventoryModel.Id);
                }

                // The shifting loop below runs only while i < Count - 1, so a booster in the final
                // slot would never be cleared there. It is removed directly instead. Example: with
                // 4 slots and index 3, this clears slot 3 and the loop is skipped.
                if (index == Model.BoosterCarouselModel.DeckBoosters.Count - 1)
                {
                    Model.BoosterCarouselModel.DeckBoosters[index].Remove(index);
                }

                // Slots close the gap: each one from the removed index onward takes the contents
                // of the next one. The shifting stops at the first following slot that is empty,
                // locked or automatic, and that slot's predecessor is cleared. Example: with slots
                // [A, B, C, empty] and B removed (index 1), slot 1 takes C, then slot 2 sees the
                // empty slot 3 and is cleared, giving [A, C, empty, empty]. Automatic boosters
                // never move this way.
                for (var i = index; i < Model.BoosterCarouselModel.DeckBoosters.Count - 1; i++)
                {
                    var model = Model.BoosterCarouselModel.DeckBoosters[i + 1];
                    if (model.CardType == CardType.PlayerCard ||
                        model.CardType == CardType.Player || model.Automatic)
                    {
                        Model.BoosterCarouselModel.DeckBoosters[i].Remove(index);
                        break;
                    }
                    else
                    {
                        Model.BoosterCarouselModel.DeckBoosters[i].Update(model);
                    }

                    // When the shift reaches the final slot, that slot is emptied so its booster
                    // is not left duplicated.
                    if (i + 1 == Model.BoosterCarouselModel.DeckBoosters.Count - 1)
                    {
                        Model.BoosterCarouselModel.DeckBoosters[i + 1].Remove(i + 1);
                    }
                }

                _actions++;
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }

            // This increment runs even when the removal threw, so _actions is nonzero after any
            // removal attempt. Save sends nothing while _actions is 0.
            _actions++;
            Inactive = true;

            CanExecute = true;
        }

        /// <summary>
        /// Opens the player-info popup and then sends the tapped card's PersonId with
        /// SetPlayerInfo. The id comes from either a deck person or an inventory person. The
        /// message is sent only after navigation has completed.
        /// </summary>
        private async Task PersonInfoTapped(object obj)
        {
            CanExecute = false;
            await _navigationService.Navigate(new PlayerInfo(), PageType.Popup);

            if (obj.GetType() == typeof(DeckPersonBindingModel))
            {
                MessagingCenter.Send<object, long>(this, MessagingEvents.SetPlayerInfo, ((DeckPersonBindingModel)obj).PersonId);
            }
            else
            {
                MessagingCenter.Send<object, long>(this, MessagingEvents.SetPlayerInfo, ((DeckInventoryPersonBindingModel)obj).PersonId);
            }

            CanExecute = true;
        }

        /// <summary>
        /// Toggles a person card in or out of the deck on a double tap. IsPersonAdding drops any
        /// taps that arrive while an add or remove is still awaited.
        /// </summary>
        private async Task PersonDoubleTapped(object obj)
        {
            if (Model.IsPersonAdding)
                return;

            Model.IsPersonAdding = true;

            try
            {
                if (obj.GetType() == typeof(DeckPersonBindingModel))
                {
                    // Only one selection overlay shows at a time. The inventory overlay is hidden
                    // before the deck slot is marked as selected, and the branch for adding does
                    // the reverse.
                    if (Model.PersonCarouselModel.DeckInventoryPersonSelected.IsVisible)
                    {
                        Model.PersonCarouselModel.DeckInventoryPersonSelected.Hide();
                    }
                    Model.PersonCarouselModel.DeckPersonSelected
                        .Set(obj as DeckPersonBindingModel, Model.PersonCarouselModel.DeckPersons.IndexOf(obj as DeckPersonBindingModel), true);
                    await RemovePerson(obj);
                }
                else
                {
                    // An inventory person already in the deck is removed through its deck entry,
                    // found by Id. That way RemovePerson always receives a deck model on this
                    // path.
                    if (((DeckInventoryPersonBindingModel)obj).Added)
                    {
                        var personModel = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(p => p.Id == ((DeckInventoryPersonBindingModel)obj).Id);
                        Model.PersonCarouselModel.DeckPersonSelected.Set(personModel, Model.PersonCarouselModel.DeckPersons.IndexOf(personModel), true);
                        await RemovePerson(personModel);
                    }
                    else
                    {
                        if (Model.PersonCarouselModel.DeckPersonSelected.IsVisible)
                        {
                            Model.PersonCarouselModel.DeckPersonSelected.Hide();
                        }

                        Model.PersonCarouselModel.DeckInventoryPersonSelected.Set((DeckInventoryPersonBindingModel)obj, Model.PersonCarouselModel.InventoryPersons.IndexOf((DeckInventoryPersonBindingModel)obj), true);
                        await AddPerson(obj);
                    }
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                             Translations.Get("Error_Message")));
            }

            // The flag is cleared after the catch, so a failed add or remove does not lock out
            // later taps.
            Model.IsPersonAdding = false;
        }

        /// <summary>
        /// Sends the current deck to the contest service. When a call overlaps one already running,
        /// it polls every 150 ms until the first clears isSaving, so saves are sent one at a time.
        /// </summary>
        private async Task Save(bool isAutoSelect = false)
        {
            while (isSaving)
            {
                await Task.Delay(150);
            }
            isSaving = true;
            long? captainCard = null;
            var persons = new List<long>();
            var boosters = new List<long>();
            var autoBoosters = new List<long>();

            try
            {
                // The coach is sent separately from the player ids. A captain is looked up only
                // when there is at least one player other than the coach, so a deck with just a
                // coach sends no captain.
                var coachCard = Model.PersonCarouselModel.DeckPersons
                    .FirstOrDefault(p => p.Coach);
                var cards = Model.PersonCarouselModel.DeckPersons
                    .Where(p => p.CardType == CardType.Person && !p.Coach).ToList();
                if (cards.Any())
                {
                    persons = cards.Where(person => person.CardType == CardType.Person)
                        .Select(person => person.Id)
                        .ToList();

                    captainCard = Model.PersonCarouselModel.DeckPersons
                        .FirstOrDefault(p => p.Captain)?.Id;
                }
                // Boosters are collected only for contests that are not training. They are split
                // into manual and automatic lists by their Automatic flag. Training decks always
                // send two empty booster lists.
                if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                {
                    var customBoosters = Model.BoosterCarouselModel.DeckBoosters.Where(booster => booster.CardType == CardType.ContestBooster && !booster.Automatic).ToList();
                    if (customBoosters.Any())
                    {
                        boosters = customBoosters.Select(b => b.Id)
                        .ToList();
                    }
                    var customAutoBoosters = Model.BoosterCarouselModel.DeckBoosters.Where(booster => booster.CardType == CardType.ContestBooster && booster.Automatic).ToList();
                    if (customAutoBoosters.Any())
                    {
                        autoBoosters = customAutoBoosters.Select(b => b.Id)
                       .ToList();
                    }
                }


                var payload = new SaveDeckModel
                {
                    IsAutoSelect = isAutoSelect,
                    CoachCardId = coachCard?.Id,
                    CaptainCardId = captainCard,
                    PlayerCardIds = persons,
                    BoosterCardIds = boosters,
                    AutoBoosterCardIds = autoBoosters,
                    ContestRequestId = Model.ContestBindingModel.ContestRequestId
                };


                // Nothing is sent until some change has been counted in _actions, and the payload
                // must hold at least one player or a coach. Example: after one removal, a deck
                // with only a coach card still gets sent, because CoachCardId is set.
                if (_actions != 0 && ((payload.PlayerCardIds.Count > 0 || payload.CoachCardId != null)))
                {
                    var result = await _contestService.SaveDeck(payload);

                    if (result != null)
                    {
                        if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                        {
                            Model.StartTrainingVisible = true;
                        }

                        // The request map on ContestModel is filled from Model's map only when it
                        // is missing, so the next block can write the server's cards into it.
                        if (ContestModel.ContestBindingModel.ContestRequestMap == null)
                        {
                            ContestModel.ContestBindingModel.ContestRequestMap = Model.ContestBindingModel.ContestRequestMap;
                        }

                        if (ContestModel.ContestBindingModel.ContestRequestMap != null)
                        {
                            if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training &&
                            Model.ContestBindingModel.CombinationStatus == CombinationStatus.Scheduled)
                            {
                                // The lineup edit counter goes up only for scheduled contests that
                                // are not training.
                                Model.ContestBindingModel.ContestRequestMap.LineUpEditCount++;
                            }

                            ContestModel.ContestBindingModel.ContestRequestMap.ContestCards = result.ContestCards;

                            if (Model.BoosterCarouselModel != null)
                            {
                                ContestModel.ContestBindingModel.ContestRequestMap.ContestBoosters = result.ContestBoosters;
                            }

                            MessagingCenter.Send(this, MessagingEvents.UpdateDynamicButtonText);

                            // The updated map is written to the cache after the cards and boosters
                            // are copied in, so the cache holds the saved lineup.
                            await _crMapCachingService.AddOrUpdate(ContestModel.ContestBindingModel.ContestRequestMap);
                        }
                    }
                    else
                    {
                        // A null result is reported to telemetry only; no message is shown to the
                        // user.
                        _telemetryService.TrackException(new Exception($"SaveDeck is null for Combination Id : {Model.ContestBindingModel.CombinationId}"));
                    }
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                             Translations.Get("Error_Message")));
            }
            // isSaving is reset after the catch, so a failed save does not leave later saves
            // waiting forever.
            isSaving = false;
        }

        /// <summary>
        /// Boosters may be added or removed only while at least one player card is in the deck.
        /// Automatic boosters ignore double taps. An exception from the inner calls clears
        /// IsBoosterAdding, so later booster taps are still taken.
        /// </summary>
        private async Task BoosterDoubleTapped(object obj)
        {
            try
            {
                if (Model.PersonCarouselModel.InventoryPersons
                                      .Where(person => person.Added)
                                          .Any())
                {
                    if (Model.IsBoosterAdding)
                        return;

                    Model.IsBoosterAdding = true;

                    if (obj.GetType() == typeof(DeckBoosterBindingModel))
                    {
                        if (!((DeckBoosterBindingModel)obj).Automatic)
                        {
                            if (Model.BoosterCarouselModel.DeckInventoryBoosterSelected.IsVisible)
                            {
                                Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Hide();
                            }
                            // The deck slot is marked as selected before RemoveBooster runs,
                            // because that method animates through DeckBoosterSelected.
                            Model.BoosterCarouselModel.DeckBoosterSelected.Set((DeckBoosterBindingModel)obj, Model.BoosterCarouselModel.DeckBoosters.IndexOf((DeckBoosterBindingModel)obj), true);
                            await RemoveBooster(obj);
                        }
                    }
                    else if (((DeckInventoryBoosterBindingModel)obj).Added)
                    {
                        if (!((DeckInventoryBoosterBindingModel)obj).Automatic)
                        {
                            // An inventory booster already in the deck is removed through its deck
                            // slot, so RemoveBooster takes its deck branch and plays the remove
                            // animation.
                            var boosterModel = Model.BoosterCarouselModel.DeckBoosters.FirstOrDefault(b => b.Id == ((DeckInventoryBoosterBindingModel)obj).Id);
                            Model.BoosterCarouselModel.DeckBoosterSelected.Set(boosterModel, Model.BoosterCarouselModel.DeckBoosters.IndexOf(boosterModel), true);
                            await RemoveBooster(boosterModel);
                        }
                    }
                    else
                    {
                        Model.BoosterCarouselModel.DeckInventoryBoosterSelected.Set((DeckInventoryBoosterBindingModel)obj, Model.BoosterCarouselModel.InventoryBoosters.IndexOf((DeckInventoryBoosterBindingModel)obj), true);
                        await AddBooster(obj);
                    }

                    // When a lower call throws, this line is skipped; the catch then clears the
                    // flag.
                    Model.IsBoosterAdding = false;
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                                 Translations.Get("You should add some player card first")));
                }
            }
            catch (Exception e)
            {
                Model.IsBoosterAdding = false;
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                             Translations.Get("Error_Message")));
            }
        }

        /// <summary>
        /// Editing does no work of its own; it reloads the contest request map through
        /// GetRequestMap.
        /// </summary>
        private async Task Edit(ContestBindingModel model)
        {
            await GetRequestMap();
        }

        /// <summary>
        /// Joins the contest and writes the resulting request id and map back into the passed model
        /// and into Model. A training contest is joined as virtual.
        /// </summary>
        private async Task Join(ContestBindingModel model)
        {
            try
            {
                var joinModel = new ContestModel
                {
                    ContestId = Model.ContestBindingModel.ContestId,
                    CombinationId = Model.ContestBindingModel.CombinationId,
                    ContestTypeId = Model.ContestBindingModel.ContestTypeId,
                    Virtual = Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training
                };

                var joinedContestDTO = await _contestService.Join(joinModel);

                model.ContestRequestId = joinedContestDTO.ContestRequestId;
                Model.ContestBindingModel.ContestRequestMap = joinedContestDTO;

                // For training, the start time is set to now and the combination id is taken from
                // the join result. That id is the one marked as joined in the cache below.
                if (Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
                {
                    model.DateStart = DateTime.Now;
                    model.CombinationId = joinedContestDTO.CombinationId;
                    MessagingCenter.Send<object>(this, MessagingEvents.JoinTraining);
                }

                // Caching, the map, the pack status and the new-contest message all follow the
                // join in this order. Each step uses the ContestRequestId just copied onto the
                // model.
                _scheduledCombinationsCachingService.MarkCombinationJoined(model.CombinationId, model.ContestRequestId);
                await SetMap(joinedContestDTO);
                SetContestPackStatus();
                MessagingCenter.Send(this, MessagingEvents.SetNewUpcommingContest, model);

                // While card battle is locked, each join adds one to the user's join count, and
                // the tenth unlocks it. Example: 9 earlier joins become 10, which sets
                // IsCardBattleUnlocked, and later joins skip this block.
                if (!Settings.UserInfo.IsCardBattleUnlocked)
                {
                    Settings.UserInfo.TotalJoinedContestRequestAmount += 1;
                    if (Settings.UserInfo.TotalJoinedContestRequestAmount >= 10)
                    {
                        Settings.UserInfo.IsCardBattleUnlocked = true;
                    }
                    _mainViewModel.SetCardBattleIsActive();
                }

            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                // On failure the join animation field is hidden before the error modal is shown.
                await _iJoinAnimationService.HideField();
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                             Translations.Get("Error_Message")));
            }
        }

        /// <summary>
        /// Updates the user's notification preference for this contest request on the server, then
        /// writes the request map back to the cache.
        /// </summary>
        private async Task ToggleNotification(bool notificationState)
        {
            try
            {
                await _notificationService.UpdateContestNotificationPreferences(Settings.UserInfo.Id, Model.ContestBindingModel.ContestRequestId, notificationState);

                await _crMapCachingService.AddOrUpdate(Model.ContestBindingModel.ContestRequestMap);
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                                                                                             Translations.Get("Error_Message")));
            }

            // IsBusy is cleared whether or not the update succeeded.
            Model.PersonCarouselModel.IsBusy = false;
        }

    }
}
