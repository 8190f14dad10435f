/*
 * Drives the first-run carousel: picking a favourite competition, then opening a starter pack.
 * Init runs when the FTUESetInit message arrives. It loads the ordered competition list and moves
 * the carousel to the position for the saved first-run step. Next saves the chosen competition on
 * the first slide and only advances the carousel on the others. OpenPack opens the pack page,
 * requests the starter pack, caches the new persons and notifies the pack page. After each step,
 * the progress reached is saved through the profile service. Model.IsBusy is shared by Next and
 * OpenPack, so neither starts while the other runs.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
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
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
   public class FTUEMainViewModel : ViewModelBase
   {
      #region Fields

      readonly IInventoryService _inventoryService;
      readonly IFTUEService _fTUEService;
      readonly IUserService _userService;
      readonly IContestService _contestService;
      readonly ITelemetryService _telemetryService;
      readonly BMTNavigationService _navigationService;
      readonly UserProfileService _userProfileService;
      readonly IInventoryPersonsCachingService _inventoryPersonsCachingService;

      #endregion

      #region Properties

      /// <summary>
      /// All bindable state lives on this model, such as the carousel position, busy flag, selected
      /// competition and pack result. Views bind through it rather than through properties on the
      /// view model.
      /// </summary>
      public FTUEMainBindingModel Model { get; set; }

      #endregion

      #region Commands

      public DelegateCommand NextCommand { get; }
      public DelegateCommand OpenPackCommand { get; }
      public DelegateCommand OpenCompetitionsListCommand { get; }
      public DelegateCommand<object> CarouselPositionChangedCommand { get; }
      public DelegateCommand<CompetitionDto> FavCompetitionsSelectedCommand { get; }

      #endregion

      #region Command Methods     

      async Task OpenCompetitionList()
      {
         Model.CompetitionVisible = !Model.CompetitionVisible;
      }

      /// <summary>
      /// The parameter must be a boxed int, or the cast throws. Position 1 resets IsNext and
      /// IsTraining, and position 0 changes nothing beyond the position itself.
      /// </summary>
      void CarouselPositionChanged(object position)
      {
         Model.CarouselPosition = (int)position;

         switch (position)
         {
            case 0:
               break;
            case 1:
               Model.IsNext = false;
               Model.IsTraining = false;
               break;
         }
      }

      /// <summary>
      /// Stores the id and builds the display text. For example, a competition named "League" in
      /// area "Region" gives "League (Region)". Setting IsNext and closing the list lets the user
      /// continue once a choice is made.
      /// </summary>
      void FavCOmpetitionsSelected(CompetitionDto obj)
      {
         Model.SelectedCompetitionId = obj.Id;
         Model.SelectedCompetition = obj.Name + " (" + obj.Area.Name + ")";

         Model.IsNext = true;
         Model.CompetitionVisible = false;
      }

      #endregion

      #region Contructor

      public FTUEMainViewModel(BMTNavigationService navigationService,
                               IInventoryService inventoryService,
                               IFTUEService fTUEService,
                               IUserService userService,
                               IContestService contestService,
                               UserProfileService userProfileService,
                               IInventoryPersonsCachingService inventoryPersonsCachingService,
                               ITelemetryService telemetryService)
      {
         Model = new FTUEMainBindingModel();
         _inventoryService = inventoryService;
         _userService = userService;
         _fTUEService = fTUEService;
         _contestService = contestService;
         _telemetryService = telemetryService;
         _navigationService = navigationService;
         _userProfileService = userProfileService;
         _inventoryPersonsCachingService = inventoryPersonsCachingService;

         #region Command Initializers

         NextCommand = new DelegateCommand(async () => await Next());
         OpenPackCommand = new DelegateCommand(async () => await OpenPack());
         CarouselPositionChangedCommand = new DelegateCommand<object>(CarouselPositionChanged);
         OpenCompetitionsListCommand = new DelegateCommand(async () => await OpenCompetitionList());
         FavCompetitionsSelectedCommand = new DelegateCommand<CompetitionDto>(o => { FavCOmpetitionsSelected(o); });

         #endregion
      }

      public override void Subscribe()
      {
         // FTUESetInit triggers a full reload. FTUENextCarousel is only accepted from an
         // OpeningPackViewModel sender and moves the carousel one slide on.
         MessagingCenter.Subscribe<object>(this, MessagingEvents.FTUESetInit, async (s) => { await Init(); });
         MessagingCenter.Subscribe<OpeningPackViewModel>(this, MessagingEvents.FTUENextCarousel, s => { Model.NextItem(); });
      }

      public override void Unsubscribe()
      {
         // Removes the same two subscriptions that Subscribe adds, so a hidden page no longer
         // reacts to these messages.
         MessagingCenter.Unsubscribe<object>(this, MessagingEvents.FTUESetInit);
         MessagingCenter.Unsubscribe<OpeningPackViewModel>(this, MessagingEvents.FTUENextCarousel);
      }

      #endregion

      #region Methods

      async Task Init()
      {
         // The list is loaded before the position is set. The slide shown at position 0 then
         // already has its competitions.
         await GetFavCompetitionsList();

         switch (_userProfileService.CurrentSettings.FTUEStep)
         {
            case FTUESteps.New:
               Model.CarouselPosition = 0;
               break;
            case FTUESteps.FavoriteCompetition:
               Model.CarouselPosition = 1;
               break;
            // Later steps keep whatever position the carousel already has.
            default:
               break;
         }
      }

      async Task Next()
      {
         // The IsBusy check and CanExecute keep a second tap from starting another save while one
         // is running.
         if (Model.IsBusy)
            return;

         CanExecute = false;
         if (Model.CarouselPosition == 0)
         {
            Model.IsBusy = true;

            await Task.Delay(250);
            var userId = Settings.UserInfo.Id;
            // If the server returns false, nothing is stored or advanced. Only IsBusy is reset, so
            // the user can try again.
            var isFavCompetition = await _userService.SetFavCompetition(Model.SelectedCompetitionId, userId);

            if (isFavCompetition)
            {
               Settings.UserInfo.FavoriteCompetitionId = Model.SelectedCompetitionId;

               // A user who has already finished first-run is only changing the favourite, so the
               // page closes. A new user moves on to the next slide instead, and the step is saved
               // as FavoriteCompetition.
               if (Settings.UserInfo.FtueCompleted)
               {
                  await _navigationService.BackNavigate();
                  await _userProfileService.SaveSettings(ftueStep: FTUESteps.Completed);
               }
               else
               {
                  Model.NextItem();
                  await _userProfileService.SaveSettings(ftueStep: FTUESteps.FavoriteCompetition);
               }
            }

            Model.IsBusy = false;
         }
         else
         {
            Model.NextItem();
         }

         CanExecute = true;
      }
      /// <summary>
      /// awaitingPack tells the two failure points apart. It is true only between opening the pack
      /// page and the pack result arriving. A failure there must leave the pack page, while an
      /// earlier failure never opened it.
      /// </summary>
      async Task OpenPack()
      {
         if (Model.IsBusy)
            return;

         Model.IsBusy = true;
         var awaitingPack = false;
         try
         {
            await _navigationService.Navigate(new OpeningPack(), PageType.Page);
            awaitingPack = true;
            // The animation starts before the server request, so it plays while the pack is being
            // opened.
            MessagingCenter.Send<object, PackAnimationModal>(this, MessagingEvents.StartPackAnimation, new PackAnimationModal { TypeId = 1, PackPage = PackPage.StarterPack });
            Model.PackResult = await _inventoryService.OpenStarterPackAsync(new OpenPackDto
            {
               UserId = Settings.UserInfo.Id,
               InventoryPackId = null,
               CompetitionId = null,
               CombinationId = null,
               IsVirtualContest = false
            });
            awaitingPack = false;

            if (Model.PackResult.Status == OpenPackResult.OpenPackStatus.Success)
            {
               // Only cards carrying a person are added to the cache. InventoryPersonsLoaded is
               // sent after the cache is updated, so listeners read the new persons.
               await _inventoryPersonsCachingService.AddNewPersonsFromPack(Model.PackResult.Cards.Where(c => c.Person != null).ToList());
               MessagingCenter.Send<object>(this, MessagingEvents.InventoryPersonsLoaded);
               MessagingCenter.Send<object, PackResultModel>(this, MessagingEvents.SetOpeningPackItems, new PackResultModel { OpenPackResult = Model.PackResult, PackTypeId = 1 });

               if (Settings.UserInfo.FtueCompleted)
                  await _userProfileService.SaveSettings(ftueStep: FTUESteps.Completed);
               else
                  await _userProfileService.SaveSettings(ftueStep: FTUESteps.OpenStarterPack);

               // Returns to the page named "FTUEMain" rather than just one page back.
               await _navigationService.BackNavigate("FTUEMain");
            }
            else
            {
               // A non-success status leaves only the pack page, then shows the generic error
               // message.
               await _navigationService.BackNavigate();
               MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
            }
         }
         catch (Exception ex)
         {
            // Exceptions are logged; when the pack call itself failed, the pack page is left and a
            // message shown. IsBusy is still reset below so the button works again.
            _telemetryService.TrackException(ex);
            if (awaitingPack)
            {
               await _navigationService.BackNavigate();
               MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"), false));
            }
         }
         Model.IsBusy = false;
      }

      async Task GetFavCompetitionsList()
      {
         var list = await _fTUEService.GetFavCompetitions();
         // The whole collection is replaced rather than mutated, sorted by ascending DisplayOrder.
         Model.FavCompetitions = new ObservableCollection<CompetitionDto>(list.OrderBy(c => c.DisplayOrder));
      }

      #endregion

   }
}
