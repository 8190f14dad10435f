/*
 * Part of DeckViewModel: loads a contest map from the contest service into the deck's binding
 * models. It loads inventory persons only when none are held yet, runs the captain and
 * added-person checks, and sets winnings. Non-training contests that are not pending then load
 * inventory boosters, merge automatic boosters into the deck and copy purchase prices from
 * inventory. Training contests instead hide the field and check whether training can start.
 * Matches are fetched last, and any exception on the way ends in an error modal and closing the
 * view.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using apptctscontestservice = Talvoto.BeatMyTeam.API.DTOs.ContestService;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    partial class DeckViewModel : ViewModelBase
    {
        private async Task SetMap(apptctscontestservice.ContestRequestExtendedMap contestMapFromService)
        {
            try
            {
                Model.ContestBindingModel.CompetitionId = contestMapFromService.Competition.Id;
                // A missing contest id is stored as 0.
                Model.ContestBindingModel.ContestId = contestMapFromService.ContestId ?? 0;
                Model.ContestBindingModel.CombinationId = contestMapFromService.CombinationId;
                Model.ContestBindingModel.ContestRequestId = contestMapFromService.ContestRequestId;
                Model.PersonCarouselModel.NotificationState = contestMapFromService.ReceiveNotifications;
                Model.ContestBindingModel.CompetitionArea = contestMapFromService.Competition.Area.Name;
                Model.ContestBindingModel.Competition = contestMapFromService.Competition.Name;
                Model.ContestBindingModel.MatchCount = contestMapFromService.MatchesCount;
                // The image name is the area name with spaces replaced by underscores (e.g. "North
                // America" becomes "North_America"), converted to an ImageSource.
                Model.ContestBindingModel.Image = (ImageSource)contestMapFromService.Competition.Area.Name.Replace(' ', '_');

                // An inventory that is already filled is reused rather than fetched again.
                if (Model.PersonCarouselModel.InventoryPersons.Count == 0)
                {
                    await SetInventoryPersons();
                }

                // These checks run after loading so they see the inventory persons.
                CheckCaptain();
                CheckPersonsIsAdded();

                Model.SetWinnings();

                if (Model.ContestBindingModel.SimpleContestType != ContestBindingModel.SimplifiedContestType.Training)
                {
                    if (Model.ContestBindingModel.CombinationStatus != CombinationStatus.Pending)
                    {
                        await SetInventoryBoosters();

                        // Only automatic boosters are merged; ToList takes a snapshot before the
                        // deck collection is changed.
                        foreach (var booster in contestMapFromService.ContestBoosters.Where(booster => booster.Automatic).ToList())
                        {
                            // Deck boosters are matched by Id against the service's
                            // InventoryCardId, so an automatic booster already in the deck is not
                            // added twice.
                            if (Model.BoosterCarouselModel.DeckBoosters.FirstOrDefault(b => b.Id == booster.InventoryCardId) == null)
                            {
                                Model.BoosterCarouselModel.DeckBoosters.Add(new DeckBoosterBindingModel(booster));
                            }
                        }

                        foreach (var item in Model.BoosterCarouselModel.DeckBoosters)
                        {
                            DeckInventoryBoosterBindingModel deckInventoryBooster = Model.BoosterCarouselModel.InventoryBoosters.FirstOrDefault(inventoryBooster => inventoryBooster.Id == item.Id);

                            // Deck boosters with no matching inventory booster keep their current
                            // price.
                            if (deckInventoryBooster != null)
                            {
                                item.PurchasePriceAmount = deckInventoryBooster.PurchasePriceAmount;
                                item.PurchasePriceCurrency = deckInventoryBooster.PurchasePriceCurrency;
                            }
                        }

                        CheckBoostersIsAdded();
                    }
                    // Set for every non-training contest, pending ones included.
                    Model.PersonCarouselModel.IsLoaded = true;
                    MessagingCenter.Send(this, MessagingEvents.SetNewUpcommingContest, Model.ContestBindingModel);
                }
                else
                {
                    // For training, the carousel counts as loaded only once the first-time
                    // experience is completed.
                    Model.PersonCarouselModel.IsLoaded = Settings.UserInfo.FtueCompleted;

                    await _iJoinAnimationService.HideField();

                    CheckStartTraining();
                }

                // The start flag shows when at least one inventory person is marked Added.
                Model.StartFlagIsVisible = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Added).Count() > 0;

                await GetMatches();
            }
            catch (Exception ex)
            {
                // Loading is switched off before the error modal is shown, the exception is
                // tracked and the view is closed.
                MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false, true, null));
                _telemetryService.TrackException(ex, null);
                await Close();
            }
        }
    }
}
