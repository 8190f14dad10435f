/*
 * Decides whether a guest should be asked to log in. When the profile has no Facebook, Google,
 * CafeBazaar or username and password login linked and the IsGuest application property is true,
 * it shows the LoginQuestion popup and returns the user's answer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class GuestLoginService : IGuestLoginService

    {
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;

        public GuestLoginService(UserProfileService userProfileService,
           BMTNavigationService navigationService, ITelemetryService telemetryService)
        {
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;
        }

        public async Task<bool> CheckGuestLogin()
        {
            try
            {
                bool IsLoginExist = false;
                // A null provider list counts as no linked login.
                if (_userProfileService.CurrentProfile.LinkedLoginProviders != null)
                {
                    IsLoginExist = _userProfileService.CurrentProfile.LinkedLoginProviders.Where(lp => lp == API.DTOs.Enums.LoginProvider.Facebook
                        || lp == API.DTOs.Enums.LoginProvider.Google || lp == API.DTOs.Enums.LoginProvider.CafeBazaar
                        || lp == API.DTOs.Enums.LoginProvider.UsernamePassword).Any();
                }

                // IsGuest must be present and hold a bool; a missing key skips the popup, and a
                // non-bool value throws on unboxing and ends in the catch.
                if (!IsLoginExist && Application.Current.Properties.ContainsKey("IsGuest") && (bool)Application.Current.Properties["IsGuest"])
                {
                    var loginQuestion = new LoginQuestion();
                    await _navigationService.Navigate(loginQuestion, Enums.PageType.Popup);
                    // Waits for the popup's view model to report the choice; a false answer, or an
                    // exception such as a missing view model, returns false.
                    if (await (loginQuestion.BindingContext as LoginQuestionViewModel).WaitForResponse())
                        return true;
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
            return false;
        }

    }
}
