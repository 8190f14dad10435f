/*
 * Runs a two-step guide shown before the first training. flowIndex, not the saved settings,
 * decides which step NextFlowCommand acts on. The class derives from BindingModelBase and has no
 * message subscriptions. It talks to other pages only by sending messages, and records progress
 * through the profile service.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
   public class GuideFlowViewModel : BindingModelBase
   {
      #region Fields

      /// <summary>
      /// 0 means the first tooltip is showing and 1 means the second. The count only rises from 0
      /// to 1, so later calls repeat the step 1 branch.
      /// </summary>
      int flowIndex = 0;
      readonly UserProfileService _userProfileService;

      #endregion

      #region Props
      bool _isFaded = true;
      public bool IsFaded
      {
         get { return _isFaded; }
         set { SetProperty(ref _isFaded, value); }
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

      #endregion

      #region Command

      public DelegateCommand NavigateJoinPageCommand { get; }
      public DelegateCommand NextFlowCommand { get; }

      #endregion

      #region Constructors

      public GuideFlowViewModel(UserProfileService userProfileService)
      {
         _userProfileService = userProfileService;

         NextFlowCommand = new DelegateCommand(async () => await NextFlow());
         NavigateJoinPageCommand = new DelegateCommand(async () => await NavigateJoinPage());
      }

      async Task NextFlow()
      {
         switch (flowIndex)
         {
            case 0:
               // Hides the first tooltip and switches the menu to NewContests. It then saves the
               // JoinGuide step and fades for 250 ms before showing the second tooltip.
               FirstFlow = false;
               flowIndex += 1;
               MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.NewContests);
               await _userProfileService.SaveSettings(ftueStep: FTUESteps.JoinGuide);
               IsFaded = false;
               await Task.Delay(250);
               IsFaded = true;
               SecondFlow = true;
               break;
            case 1:
               // Hides the second tooltip and asks for the next training to be joined, without
               // saving a new step.
               SecondFlow = false;
               MessagingCenter.Send<object>(this, MessagingEvents.JoinNextTraining);
               break;
            default:
               break;
         }
      }

      /// <summary>
      /// Skips straight to joining and saves the JoinFirstTraining step, whichever tooltip is
      /// showing.
      /// </summary>
      async Task NavigateJoinPage()
      {
         MessagingCenter.Send<object>(this, MessagingEvents.JoinNextTraining);
         await _userProfileService.SaveSettings(ftueStep: FTUESteps.JoinFirstTraining);
      }

      #endregion
   }
}
