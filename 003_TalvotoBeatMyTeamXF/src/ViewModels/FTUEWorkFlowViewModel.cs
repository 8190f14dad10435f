/*
 * Shows the tooltip overlays for a new user's first training and contest pack. Which overlay is
 * visible follows the saved first-run step. FirstFlow, SecondFlow and ThirdFlow select the
 * overlay, and a short IsFaded pulse covers each switch. NextCommand acts on the current step,
 * sends a message for other pages to react to, and saves the next step.
 */
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
   public class FTUEWorkFlowViewModel : ViewModelBase
   {
      #region Fields

      readonly IFTUEService _fTUEService;
      readonly ITelemetryService _telemetryService;
      readonly BMTNavigationService _navigationService;
      readonly UserProfileService _userProfileService;

      #endregion

      #region Props

      /// <summary>
      /// Set to false for 350 ms during each overlay change, giving a brief fade between tooltips.
      /// </summary>
      bool _IsFaded = true;
      public bool IsFaded
      {
         get { return _IsFaded; }
         set { SetProperty(ref _IsFaded, value); }
      }
      bool _firstFlow = true;
      public bool FirstFlow
      {
         get { return _firstFlow; }
         set { SetProperty(ref _firstFlow, value); }
      }
      bool _secondFlow = false;
      public bool SecondFlow
      {
         get { return _secondFlow; }
         set { SetProperty(ref _secondFlow, value); }
      }
      bool _thirdFlow = false;
      public bool ThirdFlow
      {
         get { return _thirdFlow; }
         set { SetProperty(ref _thirdFlow, value); }
      }
      bool _fourthFlow = false;
      public bool FourthFlow
      {
         get { return _fourthFlow; }
         set { SetProperty(ref _fourthFlow, value); }
      }
      bool _fifthFlow = false;
      public bool FifthFlow
      {
         get { return _fifthFlow; }
         set { SetProperty(ref _fifthFlow, value); }
      }

      #endregion

      #region Command

      public DelegateCommand NextCommand { get; }

      #endregion

      #region Constructors

      public FTUEWorkFlowViewModel(BMTNavigationService navigationService,
                                   IFTUEService fTUEService,
                                   UserProfileService userProfileService,
                                   ITelemetryService telemetryService)
      {
         _fTUEService = fTUEService;
         _telemetryService = telemetryService;
         _navigationService = navigationService;
         _userProfileService = userProfileService;

         NextCommand = new DelegateCommand(async () => await NextFlow());
      }
      #endregion

      #region Methods

      public override void Subscribe()
      {
         // SetFTUEWorkFlow re-applies the overlays for the saved step. FTUEContestPackOpen moves
         // the flow from the first tooltip to the second.
         MessagingCenter.Subscribe<object>(this, MessagingEvents.SetFTUEWorkFlow, async (object obj) => { await Init(); });
         MessagingCenter.Subscribe<object>(this, MessagingEvents.FTUEContestPackOpen, async (object obj) => { await FTUEOpenPack(); });
      }

      public override void Unsubscribe()
      {
         MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetFTUEWorkFlow);
         MessagingCenter.Unsubscribe<object>(this, MessagingEvents.FTUEContestPackOpen);
      }

      async Task FTUEOpenPack()
      {
         // Hides the first tooltip, fades, then shows the second. The BuyFirstContestPack step is
         // saved and the tooltip status is sent to the server for the current user.
         FirstFlow = false;
         IsFaded = false;

         await Task.Delay(350);
         IsFaded = true;
         SecondFlow = true;
         await _userProfileService.SaveSettings(ftueStep: FTUESteps.BuyFirstContestPack);
         await _fTUEService.UpateFtueContestTooltipStatus(_userProfileService.CurrentProfile.UserId);
      }
      async Task Init()
      {
         // Each known step shows exactly one of the first three overlays and hides the other two.
         // Any other step leaves the flags as they are.
         switch (_userProfileService.CurrentSettings.FTUEStep)
         {
            case FTUESteps.JoinFirstTraining:
               FirstFlow = true;
               SecondFlow = false;
               ThirdFlow = false;
               break;
            case FTUESteps.BuyFirstContestPack:
               ThirdFlow = false;
               FirstFlow = false;
               SecondFlow = true;
               break;
            case FTUESteps.AutoSelect:
               ThirdFlow = true;
               FirstFlow = false;
               SecondFlow = false;
               break;
            default:
               break;
         }
      }

      async Task NextFlow()
      {
         // The switch uses the saved step, not the visible flags, so the action always matches the
         // persisted progress.
         var ftueStep = _userProfileService.CurrentSettings.FTUEStep;
         switch (ftueStep)
         {
            // Only hides the tooltip and signals FTUEBuyPack. The step is saved later, when the
            // pack-open message arrives.
            case FTUESteps.JoinFirstTraining:
               FirstFlow = false;
               _telemetryService.TrackFacebookEvent("bmt_join_first_training");
               MessagingCenter.Send(this, MessagingEvents.FTUEBuyPack);
               break;
            case FTUESteps.BuyFirstContestPack:
               // The two 350 ms pauses give time before the second tooltip is hidden and then time
               // for the fade. After that, AutoSelect is shown, signalled and saved.
               await Task.Delay(350);
               SecondFlow = false;
               IsFaded = false;
               await Task.Delay(350);
               IsFaded = true;
               ThirdFlow = true;
               MessagingCenter.Send(this, MessagingEvents.FTUEAutoSelect);
               await _userProfileService.SaveSettings(ftueStep: FTUESteps.AutoSelect);
               await _fTUEService.UpateFtueContestTooltipStatus(_userProfileService.CurrentProfile.UserId);
               break;
            case FTUESteps.AutoSelect:
               ThirdFlow = false;
               // The tooltip page closes before the training starts: the training's page is
               // navigated to when it starts, and a navigation is dropped while another runs.
               await _navigationService.BackNavigate();
               MessagingCenter.Send(this, MessagingEvents.FTUEStartTraining);
               await _fTUEService.UpateFtueContestTooltipStatus(_userProfileService.CurrentProfile.UserId);
               break;
            default:
               break;
         }
      }

      #endregion
   }
}
