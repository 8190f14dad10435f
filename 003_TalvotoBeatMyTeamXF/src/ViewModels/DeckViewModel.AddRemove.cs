/*
 * Handles deck-building actions for the view model. It places inventory persons and boosters into
 * deck slots, removes persons from the lineup, upgrades all upgradeable inventory persons, and
 * starts a virtual contest. Deck slots live in DeckPersons and DeckBoosters, and empty slots carry
 * the PlayerCard card type. Adding fills a free slot through a carousel animation, while removing
 * shifts later persons one slot left. After a person change, both paths recheck booster and
 * training state and activate automatic boosters outside training contests. Refusals and errors
 * appear as a message modal sent over MessagingCenter, and exceptions are tracked in telemetry.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        /// <summary>
        /// CanExecute is cleared for the duration of the add and restored on both the success path
        /// and after an exception.
        /// </summary>
        private async Task AddPerson(object obj)
        {
            CanExecute = false;
            // The deck is flagged as changed before the cast and the checks, so a refused or
            // failed add still leaves it marked.
            Model.IsDeckChanged = true;
            try
            {
                // The parameter must be a DeckInventoryPersonBindingModel; any other type throws
                // here and ends in the catch with the generic error modal.
                DeckInventoryPersonBindingModel model = (DeckInventoryPersonBindingModel)obj;

                // Non-coach persons go into player slots, and slot 0 is kept for the coach, so the
                // search skips it. Example: with DeckPersons [coach, filled, empty, empty],
                // Skip(1) finds the element at index 2.
                if (model.CardType == CardType.Person && !model.Coach)
                {
                    DeckPersonBindingModel deckModel = Model.PersonCarouselModel.DeckPersons.Skip(1).FirstOrDefault(person => person.CardType == CardType.PlayerCard);
                    if (deckModel != null)
                    {
                        // The index comes from the full list, not the skipped sequence, so it is
                        // the real slot position passed to the animation.
                        int index = Model.PersonCarouselModel.DeckPersons.IndexOf(deckModel);
                        await Model.PersonCarouselModel.DeckInventoryPersonSelected?.AddAnimation(deckModel, model, index);
                        // When no deck slot holds a captain yet, the added person becomes captain
                        // on both the inventory model and the deck slot.
                        if (Model.PersonCarouselModel.DeckPersons.Where(p => p.Captain).Count() == 0)
                        {
                            model.Captain = true;
                            deckModel.Captain = true;
                        }
                    }
                    else
                    {
                        // No free player slot is left, so the selection overlay is hidden before
                        // the modal shows.
                        Model.PersonCarouselModel?.DeckInventoryPersonSelected?.Hide();
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No empty slot"), false, true, null));
                    }
                }
                else if (model.CardType == CardType.Person && model.Coach)
                {
                    // Index 0 is the coach slot; anything other than an empty PlayerCard there
                    // means a coach is already placed.
                    if (Model.PersonCarouselModel.DeckPersons.First().CardType != CardType.PlayerCard)
                    {
                        MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("You already have coach"), false, true, null));
                    }
                    else   //empty 0 index
                    {
                        model.Coach = true;
                        // A coach always goes to index 0 of DeckPersons.
                        Model.PersonCarouselModel.DeckInventoryPersonSelected?.AddAnimation(Model.PersonCarouselModel.DeckPersons.First(), model, 0);
                    }
                }

                // These checks run after either branch, including the refusal paths, because those
                // only show a modal and do not return.
                CheckBoosterFlashed();
                CheckStartTraining();
                CanExecute = true;
                _actions++;
                if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                {
                    ActivateAutomaticBoosters();
                }
            }
            catch (Exception ex)
            {
                // CanExecute is restored here too, so the command works again after the error
                // modal.
                CanExecute = true;
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Asks the contest service to start the virtual contest for the current combination. On
        /// success it completes the first-time user experience unless the user skipped it,
        /// resolving the FTUE service from the Prism container at call time. A false result shows
        /// the generic error modal, but an exception is only tracked.
        /// </summary>
        private async Task StartVirtualContest()
        {
            try
            {
                if (await _contestService.StartVirtual(Model.ContestBindingModel.CombinationId))
                {
                    if (Settings.UserInfo.FtueStatus != FtueStatus.Skipped)
                    {
                        await (Prism.PrismApplicationBase.Current.Container.Resolve(typeof(Services.IFTUEViewService)) as Services.IFTUEViewService).CompleteFTUE();
                    }
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        /// <summary>
        /// Recomputes inventory-driven visibility flags and the person count from InventoryPersons,
        /// then checks added persons and notifies SetPlayerCountNewContest listeners.
        /// </summary>
        private void UpdatePersonUI()
        {
            Model.PersonsCount = Model.PersonCarouselModel.InventoryPersons.Count;
            Model.PersonCarouselModel.IsBuyPackVisible = Model.PersonCarouselModel.InventoryPersons.Count == 0;
            Model.PersonCarouselModel.IsAutoSelectVisible = Model.PersonCarouselModel.InventoryPersons.Count > 0;
            Model.PersonCarouselModel.UpgradeAllVisible = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable).Count() > 0;
            // This assignment sets the final value of IsBuyPackVisible. The pack offer stays
            // visible while there are at most three non-coach persons: three players plus a coach
            // still show it, four players hide it.
            Model.PersonCarouselModel.IsBuyPackVisible = Model.PersonCarouselModel.InventoryPersons.Where(p => !p.Coach).Count() <= 3;
            CheckPersonsIsAdded();
            MessagingCenter.Send(this, MessagingEvents.SetPlayerCountNewContest);
        }

        /// <summary>
        /// Upgrades every upgradeable, non-legacy inventory person to its maximum in one service
        /// call. The loading indicator is switched off at the end whether the call returns a
        /// positive count, returns zero or less, or throws.
        /// </summary>
        private async Task NavigateUpgradeAll()
        {
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);

            try
            {
                // The query is deferred. It is enumerated once by ToList for the request and again
                // by Count for the popup.
                var upgradeableIds = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable && !p.IsLegacy).Select(p => p.Id);
                var result = await _inventoryService.UpgradePersonsToMaxAmountAsync(new API.DTOs.CoreService.UpgradeInventoryPersonsToMaxDto() { UserId = Settings.UserInfo.Id, InventoryPersonIds = upgradeableIds.ToList() });

                // A positive result opens the upgrade-all popup with that result, the number of
                // persons sent and UpgradeAllCommand. Any other result is tracked as an exception
                // and shown as the generic error.
                if (result > 0)
                    await _navigationService.Navigate(new InventoryUpgradeAll(result, upgradeableIds.Count(), UpgradeAllCommand), PageType.Popup, null, false);
                else
                {
                    _telemetryService.TrackException(new Exception($"result is 0 for _inventoryService.UpgradePersonsToMaxAmountAsync {Settings.UserInfo.Id}"));
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        /// <summary>
        /// Boosters can be placed only once at least one inventory person is marked Added;
        /// otherwise a modal asks for player cards first.
        /// </summary>
        private async Task AddBooster(object obj)
        {
            Model.IsDeckChanged = true;
            if (Model.PersonCarouselModel.InventoryPersons.Any(p => p.Added))
            {
                DeckInventoryBoosterBindingModel inventoryBoosterModel = (DeckInventoryBoosterBindingModel)obj;
                // Empty booster slots are marked with the PlayerCard card type as well.
                var deckModel = Model.BoosterCarouselModel.DeckBoosters.FirstOrDefault(x => x.CardType == CardType.PlayerCard);
                if (deckModel == null)
                {
                    Model.BoosterCarouselModel.DeckInventoryBoosterSelected?.Hide();
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("No empty slot"), false, true, null));
                }
                else if (inventoryBoosterModel.Copies > 0)
                {
                    // Without a selection overlay, this branch changes nothing and shows no modal.
                    if (Model.BoosterCarouselModel.DeckInventoryBoosterSelected != null)
                    {
                        // Cache entries are matched by the nested Booster id. If none matches, the
                        // binding model is still decremented and its InventoryBooster is set to
                        // null.
                        var booster = _inventoryBoostersCachingService.Get().Where(b => b.Booster.Id == inventoryBoosterModel.Id).FirstOrDefault();
                        if (booster != null)
                            booster.Copies--;
                        inventoryBoosterModel.Copies--;
                        inventoryBoosterModel.InventoryBooster = booster;
                        await Model.BoosterCarouselModel.DeckInventoryBoosterSelected.AddAnimation(deckModel, inventoryBoosterModel, Model.BoosterCarouselModel.DeckBoosters.IndexOf(deckModel));
                        Model.BoostersCount--;
                        MessagingCenter.Send<object, long>(this, MessagingEvents.OnBoosterAdded, inventoryBoosterModel.Id);
                    }
                }
                else
                {
                    Model.BoosterCarouselModel.DeckInventoryBoosterSelected?.Hide();
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("You don't have this booster"), false, true, null));
                }

                // CanExecute is restored for every outcome once persons are present. The path with
                // no added person leaves CanExecute as it was.
                CanExecute = true;
                _actions++;
            }
            else
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("You should add some player card first"), false, true, null));
        }

        private async Task RemovePerson(object obj)
        {
            // A removal that would leave no Person card with an image in the deck is refused. The
            // modal shows, and after 300 ms the selection overlay is hidden, leaving the deck
            // untouched.
            if (Model.PersonCarouselModel.DeckPersons.Where(x => x.Image != null && x.CardType == CardType.Person).Count() == 1)
            {
                CanExecute = true;
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Your lineup cannot be empty"), false, true, null));
                await Task.Delay(300);
                HideInventoryPersonSelected();
                return;
            }
            // The deck is marked changed only after the guard passes.
            Model.IsDeckChanged = true;
            DeckPersonBindingModel DeckPersonModel = null;
            DeckInventoryPersonBindingModel PersonInventoryModel;
            try
            {
                // The parameter is either a deck slot model or an inventory model. Only the deck
                // slot path plays the remove animation, aimed at the person's index in
                // InventoryPersons.
                if (obj.GetType() == typeof(DeckPersonBindingModel))
                {
                    DeckPersonBindingModel model = (DeckPersonBindingModel)obj;
                    DeckPersonModel = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(person => person.Id == model.Id);
                    PersonInventoryModel = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(person => person.Id == model.Id);
                    await Model.PersonCarouselModel.DeckPersonSelected?.RemoveAnimation(Model.PersonCarouselModel.InventoryPersons.IndexOf(PersonInventoryModel));
                }
                else
                {
                    DeckInventoryPersonBindingModel model = (DeckInventoryPersonBindingModel)obj;
                    DeckPersonModel = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(person => person.Id == model.Id);
                    PersonInventoryModel = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(person => person.Id == model.Id);
                }

                // Added and Captain are cleared both in InventoryPersons and in AllList, so the
                // person shows as available in each list.
                if (PersonInventoryModel != null)
                {
                    PersonInventoryModel.Added = false;
                    PersonInventoryModel.Captain = false;
                }
                // If no deck slot matches the id, DeckPersonModel is null, this lookup throws, and
                // the generic error path runs.
                var item = Model.PersonCarouselModel.AllList.FirstOrDefault(person => person.Id == DeckPersonModel.Id);
                if (item != null)
                {
                    item.Added = false;
                    item.Captain = false;
                }
                HideInventoryPersonSelected();

                // Handling depends on the slot position. Index 0 is the coach slot, cleared in
                // place with Coach reset. The last slot is also cleared in place. A middle slot is
                // closed by shifting later persons left.
                int index = Model.PersonCarouselModel.DeckPersons.IndexOf(DeckPersonModel);
                if (index == 0)
                {
                    Model.PersonCarouselModel.DeckPersons[0].Remove(0);
                    Model.PersonCarouselModel.DeckPersons[0].Coach = false;
                }
                else if (index == Model.PersonCarouselModel.DeckPersons.Count - 1)
                {
                    Model.PersonCarouselModel.DeckPersons[index].Remove(index);
                }
                else
                {
                    // Each step copies the next slot into the current one until the next slot is
                    // empty, and then the current slot is replaced by a fresh empty slot. Example:
                    // removing A from [coach, A, B, C, empty] gives [coach, B, C, empty, empty].
                    for (int i = index; i < Model.PersonCarouselModel.DeckPersons.Count - 1; i++)
                    {
                        var next = Model.PersonCarouselModel.DeckPersons[i + 1];
                        if (next.CardType == CardType.Player || next.CardType == CardType.PlayerCard)
                        {
                            Model.PersonCarouselModel.DeckPersons.RemoveAt(i);
                            Model.PersonCarouselModel.DeckPersons.Insert(i, new DeckPersonBindingModel(i));
                            break;
                        }
                        else
                        {
                            Model.PersonCarouselModel.DeckPersons[i].Update(next);
                        }

                        // When the shift reaches the final slot, that slot is reset so the last
                        // person is not left duplicated. Example: removing A from a full [coach,
                        // A, B, C] copies B and C left, then clears slot 3.
                        if (i + 1 == Model.PersonCarouselModel.DeckPersons.Count - 1)
                        {
                            Model.PersonCarouselModel.DeckPersons.RemoveAt(i + 1);
                            Model.PersonCarouselModel.DeckPersons.Insert(i + 1, new DeckPersonBindingModel(i + 1));
                        }
                    }
                }

                // If Person cards remain but none is captain, slot 1 becomes captain, mirrored on
                // the matching inventory person. Otherwise Captain is cleared on every inventory
                // person.
                int captainCount = Model.PersonCarouselModel.DeckPersons.Count(x => x.Captain);
                if (Model.PersonCarouselModel.DeckPersons.Count(x => x.Image != null && x.CardType == CardType.Person) > 0 && captainCount == 0)
                {
                    Model.PersonCarouselModel.DeckPersons[1].Captain = true;
                    var person = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(p => p.Id == Model.PersonCarouselModel.DeckPersons[1].Id);
                    if (person != null)
                    {
                        person.Captain = true;
                    }
                }
                else
                {
                    foreach (DeckInventoryPersonBindingModel person in Model.PersonCarouselModel.InventoryPersons)
                    {
                        person.Captain = false;
                    }
                }

                _actions++;
                CheckBoosterFlashed();
                CheckStartTraining();
                if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                {
                    ActivateAutomaticBoosters();
                }
            }
            catch (Exception ex)
            {
                // The error path also turns the loading indicator off before showing the modal.
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                _telemetryService.TrackException(ex);
            }

            // These steps run on both the success and the error path, re-enabling the command and
            // setting Inactive.
            _actions++;
            Inactive = true;
            CanExecute = true;
        }
    }
}
