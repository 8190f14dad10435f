/*
 * Backs a yes/no exit popup. The No command navigates back, which closes the popup. The Yes
 * command hands off to the injected termination service.
 */
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Prism.Navigation;
using System.Threading.Tasks;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ExitPopupViewModel
    {
        readonly BMTNavigationService _navigationService;
        readonly IAppTerminationService _appTerminationService;

        public DelegateCommand NoCommand { get; }
        public DelegateCommand YesCommand { get; }

        public ExitPopupViewModel(BMTNavigationService navigationService,
                                  IAppTerminationService appTerminationService)
        {
            _navigationService = navigationService;
            _appTerminationService = appTerminationService;

            // Each command wraps its task in an async lambda, so the command returns before the
            // navigation or termination has finished.
            NoCommand = new DelegateCommand(async () => await ClosePopup());
            YesCommand = new DelegateCommand(async () => await ExitApplication());
        }

        async Task ClosePopup()
        {
            await _navigationService.BackNavigate();
        }

        async Task ExitApplication()
        {
            _appTerminationService.Terminate();
        }

    }
}
