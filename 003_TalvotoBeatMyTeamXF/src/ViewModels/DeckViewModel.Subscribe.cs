/*
 * Connects the deck screen to app-wide messages and to the inventory caches. Subscribe registers
 * MessagingCenter handlers that send taps, popup actions and tutorial-flow steps to the deck's own
 * operations. It also registers callbacks with the booster and person caching services. These
 * callbacks patch the carousel models held in Model when cached inventory changes, so the screen
 * stays in step without a full reload. The IsSubscribed flag makes every call after the first
 * return early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.ShopService;
using Talvoto.BeatMyTeam.API.DTOs.Shared;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Extensions;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Services.CachingServices;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using Prism.Navigation;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
	internal partial class DeckViewModel : ViewModelBase
	{
		public override void Subscribe()
		{
			// Returning early keeps repeated calls from registering the same handlers a second
			// time.
			if (IsSubscribed)
				return;

			IsSubscribed = true;
			Settings.IsDeck = true;

			Settings.IsDeck = true;

			// A handler with an async body runs as fire-and-forget. The sender's call returns
			// before the awaited work finishes.
			MessagingCenter.Subscribe<DeckBoosterBindingModel>(this, MessagingEvents.BuyDeckBooster, async (DeckBoosterBindingModel o) => await BuyBooster(o));

			MessagingCenter.Subscribe<object>(this, MessagingEvents.NavigateDeckUpgradeAll, async (object s) => await NavigateUpgradeAll());

			// A refresh message reruns Model.Init synchronously on whatever thread sent it.
			MessagingCenter.Subscribe<object>(this, MessagingEvents.RefreshDeckPage, s => Model.Init());

			MessagingCenter.Subscribe<CustomPopupViewModel>(this, MessagingEvents.CloseDeckPage,
				async (obj) => { await ClosePage(); });

			MessagingCenter.Subscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonTapped, o => PersonTapped(o, false));
			MessagingCenter.Subscribe<BoosterInfoViewModel>(this, MessagingEvents.UpdateBoosterCount, s => UpdateBoosterCount(s));
			MessagingCenter.Subscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterTapped, o => BoosterTapped(o, false));
			// These subscriptions accept any sender type and take the contest as the message
			// payload.
			MessagingCenter.Subscribe<object, ContestBindingModel>(this, MessagingEvents.EditDeckContest, async (s, o) => await Edit(o));
			MessagingCenter.Subscribe<object, ContestBindingModel>(this, MessagingEvents.JoinDeckContest, async (s, o) => await Join(o));
			MessagingCenter.Subscribe<DeckPersonCarouselBindingModel>(this, MessagingEvents.DeckShowShop, async (o) => await ShowShop());
			MessagingCenter.Subscribe<CustomPopupViewModel>(this, MessagingEvents.DeckAddBooster, async (obj) => { await ChangeBoosterTab(); });

			MessagingCenter.Subscribe<DeckPersonCarouselBindingModel>(this, MessagingEvents.DeckAutoSelect, async (o) => await AutoSelect());
			MessagingCenter.Subscribe<DeckPersonCarouselBindingModel>(this, MessagingEvents.DeckBuyContestPack, async (o) => await BuyPack());
			MessagingCenter.Subscribe<object, bool>(this, MessagingEvents.ToggleDeckNotification, async (s, e) => await ToggleNotification(e));

			MessagingCenter.Subscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonCaptainTapped, o => PersonCaptainTapped(o));
			MessagingCenter.Subscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonRemoveTapped, async (o) => await RemovePerson(o));
			MessagingCenter.Subscribe<DeckInventoryPersonBindingModel>(this, MessagingEvents.InventoryPersonAddTapped, async (o) => await AddPerson(o));
			MessagingCenter.Subscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterRemoveTapped, async (o) => await RemoveBooster(o));
			MessagingCenter.Subscribe<DeckInventoryBoosterBindingModel>(this, MessagingEvents.InventoryBoosterAddTapped, async (o) => await AddBooster(o));
			MessagingCenter.Subscribe<DeckPersonBindingModel>(this, MessagingEvents.InventoryPersonDoubleTapped, async (o) => await PersonDoubleTapped(o));
			MessagingCenter.Subscribe<DeckBoosterBindingModel>(this, MessagingEvents.InventoryBoosterDoubleTapped, async (o) => await BoosterDoubleTapped(o));
			// The long payload is ignored. The handler only hides the currently selected inventory
			// person, and does nothing when none is selected.
			MessagingCenter.Subscribe<object, long>(this, MessagingEvents.SetUpgradePerson, (s, o) => Model.PersonCarouselModel.DeckInventoryPersonSelected?.Hide());
			MessagingCenter.Subscribe<object>(this, MessagingEvents.PersonsRefreshed, async (obj) =>
			{
				await SetInventoryPersons();
			});

			// The tutorial flow triggers the same pack purchase and auto-select actions as the
			// carousel messages above.
			MessagingCenter.Subscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEBuyPack, async (o) => await BuyPack());
			MessagingCenter.Subscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEAutoSelect, async (o) => await AutoSelect());
			MessagingCenter.Subscribe<FTUEWorkFlowViewModel>(this, MessagingEvents.FTUEStartTraining, async (o) => await RunVirtualContest());

			MessagingCenter.Subscribe<object, List<CardDto>>(this, MessagingEvents.UpdateDeckPersons, async (s, o) => await UpdateDeckPersons(o));

			// A null contest model compares unequal to Training, so no music starts in that case.
			if (Model.ContestBindingModel?.SimpleContestType == ContestBindingModel.SimplifiedContestType.Training)
				DependencyService.Get<IAudio>().StartTrainingMusic(true);

			// The refresh callback receives the whole inventory. Each booster already in the
			// carousel is matched by booster Id and updated in place, so its bound item stays the
			// same object. Cached boosters that are not shown in the carousel are skipped.
			_inventoryBoostersService.SubscribeOnRefreshed(
				a => {
					try
					{
						if (Model.BoosterCarouselModel == null)
							return;
						foreach (var item in a)
                        {
							var booster = Model.BoosterCarouselModel.InventoryBoosters?.Where(p => p.Id == item.Booster.Id) .FirstOrDefault();
							if (booster != null)
							{
								booster.Copies = item.Copies;
								booster.InventoryBooster = item;
							}
                        }
						// Null copy counts are skipped in the total. For example, carousel
						// boosters with 2, null and 3 copies give a count of 5. If
						// InventoryBoosters is null, Sum throws, and the catch below handles it.
						Model.BoostersCount = Model.BoosterCarouselModel.InventoryBoosters.Sum(b => b.Copies).Value;
					}
					catch (System.Exception e)
					{
						// Any failure is reported and swallowed. In that case the carousel can be
						// left partly updated.
						_telemetryService.TrackException(e);
					}
				}
				, nameof(DeckViewModel));

			// This is the single-booster form of the refresh callback above. It updates one
			// matching entry, then recomputes the same total.
			_inventoryBoostersService.SubscribeOnUpdated(
				booster => {
					try
					{
						if (Model.BoosterCarouselModel == null)
							return;

						var b = Model.BoosterCarouselModel.InventoryBoosters?.Where(s => s.Id == booster.Booster.Id).FirstOrDefault();
						if (b != null)
						{
							b.Copies = booster.Copies;
							b.InventoryBooster = booster;
						}
						Model.BoostersCount = Model.BoosterCarouselModel.InventoryBoosters.Sum(b => b.Copies).Value;
					}
					catch (System.Exception e)
					{
						_telemetryService.TrackException(e);
					}
				}
				, nameof(DeckViewModel));

			// A person update builds a fresh binding model from the cached person. That model
			// replaces the person's entries in the inventory lists, while matching deck entries
			// are patched field by field.
			_inventoryPersonsCachingService.SubscribeOnUpdated(
				person => {
					try
					{
						// Only persons already in AllList are handled. An update for any other
						// person changes nothing.
						var oldInventory = Model.PersonCarouselModel.AllList.FirstOrDefault(p => p.Id == person.Id);
						if (oldInventory != null)
						{
							var newModel = new DeckInventoryPersonBindingModel(person);
							// InventoryPersons may contain null slots, hence the null-conditional
							// Id check.
							var deckPerson = Model.PersonCarouselModel.InventoryPersons.FirstOrDefault(p => p?.Id == person.Id);
							if (deckPerson != null)
							{
								// Removing the old entry and inserting the new one at the same
								// index keeps its position in the carousel. Added, Coach and
								// Captain are copied across so the selection state survives the
								// swap.
								var index = Model.PersonCarouselModel.InventoryPersons.IndexOf(deckPerson);
								Model.PersonCarouselModel.InventoryPersons.Remove(deckPerson);
								newModel.Added = deckPerson.Added;
								newModel.Coach = deckPerson.Coach;
								newModel.Captain = deckPerson.Captain;
								Model.PersonCarouselModel.InventoryPersons.Insert(index, newModel);
							}

							// Deck persons are updated in place rather than replaced, so only the
							// inventory-derived fields change.
							var person2 = Model.PersonCarouselModel.DeckPersons.FirstOrDefault(p => p?.Id == person.Id);
							if(person2 != null)
							{
								person2.Copies = newModel.Copies;
								person2.LevelType = newModel.LevelType;
								person2.GoalPoints = newModel.GoalPoints;
								person2.Upgradeable = newModel.Upgradeable;
								person2.RequiredCopies = newModel.RequiredCopies;
							}
					
							// AllList gets its own copy of the flags from its own old entry. These
							// can differ from the flags of the InventoryPersons entry.
							var index2 = Model.PersonCarouselModel.AllList.IndexOf(oldInventory);
							Model.PersonCarouselModel.AllList.Remove(oldInventory);
							newModel.Added = oldInventory.Added;
							newModel.Coach = oldInventory.Coach;
							newModel.Captain = oldInventory.Captain;
							Model.PersonCarouselModel.AllList.Insert(index2, newModel);

							// After the swap, the upgrade-all action is shown only if at least one
							// inventory person is upgradeable.
							Model.PersonCarouselModel.UpgradeAllVisible = Model.PersonCarouselModel.InventoryPersons.Where(p => p.Upgradeable).Count() > 0;

							HideAll();
						}
					}
					catch (System.Exception e)
					{
						_telemetryService.TrackException(e);
					}
				}
				, nameof(DeckViewModel));
		}
	}
}
