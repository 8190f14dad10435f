/*
 * Backs the terms-of-service page. When the LoadTermsOfService message arrives, it copies the
 * configured terms URL into Model. The close command navigates back.
 */
using System.Linq.Expressions;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class TermsOfServiceViewModel : ViewModelBase
    {
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;

        public TermsOfServiceBindingModel Model { get; }
        public DelegateCommand CloseTappedCommand { get; }

        public TermsOfServiceViewModel(UserProfileService userProfileService,
            BMTNavigationService navigationService)
        {
            Model = new TermsOfServiceBindingModel();
            _userProfileService = userProfileService;
            _navigationService = navigationService;
            // ObservesCanExecute ties the command to CanExecute, so the command is disabled while
            // Close runs and a second tap cannot start another back navigation.
            CloseTappedCommand = new DelegateCommand(async () => await Close()).ObservesCanExecute(() => CanExecute);
        }

        private async Task Close()
        {
            CanExecute = false;
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        private async Task Init()
        {
            Model.TermsOfServiceSource = App.ConfigurationSettings.BeatMyTeamService.ExternalUrls.TermsOfService;
        }

        public override void Subscribe()
        {
            MessagingCenter.Subscribe<object>(this, MessagingEvents.LoadTermsOfService, async s =>
            {
                await Init();
            });
        }

        public override void Unsubscribe()
        {
            // Removes the handler added in Subscribe, so the page stops reacting to
            // LoadTermsOfService.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.LoadTermsOfService);
        }
    }
}
