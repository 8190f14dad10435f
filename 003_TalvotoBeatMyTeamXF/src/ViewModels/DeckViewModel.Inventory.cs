/*
 * Loads the deck screen's inventory from caching and pack/shop services into the Model's booster
 * and person carousels, and opens the pack purchase popup. BuyPack uses the shared CanExecute flag
 * to block re-entry. It takes the pack with Id 8 from the packs purchasable at the user's league
 * level, opens the PackInfo popup, then sends the pack through MessagingCenter.
 * SetInventoryBoosters and SetInventoryPersons build fresh ObservableCollections and assign them
 * to the Model. SetPurchasablePersonPacks resets the purchasable pack list and reports to
 * telemetry when a visible buy-pack option has no contest pack.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    internal partial class DeckViewModel : ViewModelBase
    {
        //Packs
        private async Task BuyPack()
        {
            // A second call while a purchase flow is still running returns immediately, because
            // CanExecute stays false until the end of the method.
            if (!CanExecute)
                return;

            CanExecute = false;

            Model.IsInventoryEmtpty = false;

            try
            {
                var purchasablePacks = await _packService.GetPurchasable((int)Settings.UserInfo.LeagueLevel);
                if (purchasablePacks == null)
                {
                    _telemetryService.TrackException(new Exception($"No puchaseable packs could be fetched for leaguelevelId {Settings.UserInfo.LeagueLevel}"));
                }
                // Only the purchasable pack whose Id equals 8 is used; if none matches, p is null
                // and no popup opens.
                var p = purchasablePacks.Where(p => p.Id == 8)?.FirstOrDefault();

                if (p != null)
                {
                    // RespectiveCombinationId ties the pack to the current contest, and
                    // IsTrainingPack is true only for contests whose simplified type is Training.
                    var inventoryPack = new InventoryPackBindingModel()
                    {
                        Id = p.Id,
                        IsLocked = false,
                        Pack = p,
                        PackPurchaseCurrency = PackPurchaseCurrency.Euro,
                        Type = PackType.League,
                        RespectiveCombinationId = Model.ContestBindingModel.CombinationId,
                        IsTrainingPack = Model.ContestBindingModel.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training
                    };

                    // Navigation is awaited first, so SetPackInfo is sent only after navigation to
                    // the PackInfo popup has completed.
                    await _navigationService?.Navigate(new PackInfo(), PageType.Popup);
                    MessagingCenter.Send(inventoryPack, MessagingEvents.SetPackInfo);
                }
            }
            catch (Exception exception)
            {
                _telemetryService.TrackException(exception);
            }

            // The catch does not rethrow, so this delay and the re-enabling of CanExecute also run
            // after a failure.
            await Task.Delay(150);

            CanExecute = true;
        }

        public async Task SetInventoryBoosters()
        {
            try
            {
                // Only non-automatic booster types produce carousel entries. The owned inventory
                // is sorted with non-automatic boosters first, before the per-type lookup below.
                var standardBoosterDtos = _inventoryBoostersCachingService.GetBoosterTypes().Where(b => !b.IsAutomatic).ToList();
                var inventoryBoosterDtos = _inventoryBoostersCachingService.Get().OrderBy(ib => ib.Booster.IsAutomatic).ToList();

                var contestBoosters = new ObservableCollection<DeckInventoryBoosterBindingModel>();

                foreach (var booster in standardBoosterDtos)
                {
                    // An owned booster of this type is shown as-is. Otherwise the type appears
                    // unowned and is locked below the unlock level: DivisionLevel 3 with
                    // UnlockDivisionLevel 5 gives locked = true, while DivisionLevel 5 gives
                    // false.
                    var inventoryBooster = inventoryBoosterDtos.FirstOrDefault(ib => ib.Booster.Id == booster.Id);
                    if (inventoryBooster != null)
                    {
                        contestBoosters.Add(new DeckInventoryBoosterBindingModel(inventoryBooster));
                    }
                    else
                    {
                        if (Settings.UserInfo.DivisionLevel >= booster.UnlockDivisionLevel)
                            contestBoosters.Add(new DeckInventoryBoosterBindingModel(booster, false));
                        else
                            contestBoosters.Add(new DeckInventoryBoosterBindingModel(booster, true));
                    }
                }

                Model.BoosterCarouselModel.InventoryBoosters = contestBoosters;

                // The count adds Copies.Value over every entry, including the entries built from
                // booster types alone.
                Model.BoostersCount = contestBoosters.Sum(b => b.Copies.Value);
            }
            catch (Exception exception)
            {
                throw;
            }
        }
        public async Task SetInventoryPersons()
        {
            try
            {
                // The loading flag is set and AllList emptied before the lookup.
                // InventoryIsLoading is cleared only on the path where the competition is found.
                Model.PersonCarouselModel.InventoryIsLoading = true;

                Model.PersonCarouselModel.AllList = new ObservableCollection<DeckInventoryPersonBindingModel>();

                var competition = _competitionsCachingService.Get().FirstOrDefault(c => c.Id == Model.ContestBindingModel.ContestRequestMap.Competition.Id);

                if (competition != null)
                {
                    // Players are filtered by the Model's team ids and the competition, honoring
                    // its dynamic player pool setting.
                    var people = _inventoryPersonsCachingService.GetPlayers(Model.TeamIds.ToArray(), competition.Id, competition.HasDynamicPlayerPool).ToList();
                    var coaches = _inventoryPersonsCachingService.GetCoaches(competition.Id).ToList();

                    if (people != null)
                    {
                        // Players without a rarity or marked as legacy are dropped, and the rest
                        // are sorted from highest to lowest rarity.
                        var prioritizedList = people
                            .Where(p => p.Person.Rarity.HasValue && p.IsLegacy == false)
                            .OrderByDescending(p => p.Person.Rarity)
                            .ToList();

                        Model.PersonCarouselModel.AllList = new ObservableCollection<DeckInventoryPersonBindingModel>(prioritizedList.Select(c => new DeckInventoryPersonBindingModel(c)));

                        if (coaches.Any())
                        {
                            // Coaches are iterated from highest to lowest rarity, and each is
                            // inserted at index 0. With rarities R3 > R2 > R1 the list therefore
                            // starts R1, R2, R3, followed by the players.
                            foreach (var coach in coaches.Where(p => p.Person.Rarity.HasValue && p.Person.Rarity != PersonRarity.Legacy).OrderByDescending(p => p.Person.Rarity).ToList())
                            {
                                Model.PersonCarouselModel.AllList.Insert(0, new DeckInventoryPersonBindingModel(coach));
                            }
                        }
                    }

                    Model.PersonCarouselModel.InventoryIsLoading = false;

                    // InventoryPersons is replaced only when AllList has entries; otherwise it
                    // keeps its previous value.
                    if (Model.PersonCarouselModel.AllList.Count > 0)
                    {
                        Model.PersonCarouselModel.InventoryPersons = new ObservableCollection<DeckInventoryPersonBindingModel>(Model.PersonCarouselModel.AllList);
                    }

                    UpdatePersonUI();
                }
                else
                {
                    _telemetryService.TrackException(new Exception($"competition is null for SetInventoryPersons() competitionId: {Model?.ContestBindingModel?.ContestRequestMap?.Competition?.Id}"));
                }
            }
            catch(Exception exception)
            {
                _telemetryService.TrackException(exception);
            }
        }
        public async Task SetPurchasablePersonPacks()
        {
            // The shop packs are fetched on every call, before the visibility check.
            var shopPersonPacks = await _shopService.GetPersonPacksAsync((int)Settings.UserInfo.LeagueLevel);

            // The purchasable pack list is reset to empty each time.
            Model.PersonCarouselModel.PurchaseablePacksBindingModel = new ObservableCollection<PurchaseablePacksBindingModel>();

            if (Model.PersonCarouselModel.IsBuyPackVisible)
            {
                // When the buy-pack option is visible, the first pack of type ContestPack is
                // looked up. A missing one is only reported to telemetry.
                var p = shopPersonPacks.Where(p => p.Type == ShopPersonPackType.ContestPack)?.FirstOrDefault();

                if (p == null)
                {
                    _telemetryService.TrackException(new Exception($"No contestpack availability has been found for userId=> {Settings.UserInfo.Id}"));
                }
            }
        }
    }
}
