using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    /// <summary>
    /// Asks a guest to link an account. LOGIN links the guest's account through the phone's
    /// sign-in and answers true, so the purchase that asked stops; OK, close, or the popup going
    /// away in any other way answers false and the guest goes on.
    /// </summary>
    public class LoginQuestionViewModel : ViewModelBase
    {
        private readonly IUserAccountService _userAccountService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;
        private readonly ITelemetryService _telemetryService;
        // The waiting caller resumes on its own, not inside the tap that answered.
        private readonly TaskCompletionSource<bool> _response = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

        public LoginBindingModel Model { get; }

        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand CloseAndContinueCommand { get; }
        public DelegateCommand LoginCommand { get; }

        public LoginQuestionViewModel(IUserAccountService userAccountService, UserProfileService userProfileService,
            BMTNavigationService navigationService, ITelemetryService telemetryService)
        {
            Model = new LoginBindingModel();
            _userAccountService = userAccountService;
            _userProfileService = userProfileService;
            _navigationService = navigationService;
            _telemetryService = telemetryService;

            CloseTappedCommand = new DelegateCommand(async () => await Answer(false)).ObservesCanExecute(() => CanExecute);
            CloseAndContinueCommand = new DelegateCommand(async () => await Answer(false)).ObservesCanExecute(() => CanExecute);
            LoginCommand = new DelegateCommand(async () => await Answer(true)).ObservesCanExecute(() => CanExecute);
        }

        public Task<bool> WaitForResponse() => _response.Task;

        private async Task Answer(bool login)
        {
            CanExecute = false;

            if (login)
                await LinkAccount();

            // Answered before closing, because closing answers false.
            _response.TrySetResult(login);
            await _navigationService.BackNavigate();
            CanExecute = true;
        }

        /// <summary>
        /// Links the store's account (CafeBazaar builds) or the Google account to the guest's user;
        /// the guest then counts as logged in.
        /// </summary>
        private async Task LinkAccount()
        {
            Model.MessageModel.IsLoading = true;

            try
            {
                var provider = Model.GooglePlayLoginEnabled ? LoginProvider.CafeBazaar : LoginProvider.Google;
                var signIn = DependencyService.Get<ISocialSignIn>();
                var register = signIn == null ? null : await signIn.SignInAsync(provider);
                var profile = _userProfileService.CurrentProfile;
                var result = register == null ? null : await _userAccountService.LoginSocial(register, profile.UserId);

                if (result != null && result.LoginState == LoginState.LoginSuccessfull)
                {
                    profile.LinkedLoginProviders = profile.LinkedLoginProviders ?? new List<LoginProvider>();
                    profile.LinkedLoginProviders.Add(provider);
                    await _userProfileService.SaveProfile(profile);
                    await _userProfileService.SaveRegisterModel(register);
                    Application.Current.Properties[Constants.IsGuest] = false;
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"),
                        Translations.Get(register == null ? "Sign-in is not available" : "Error_Message")));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }

            Model.MessageModel.IsLoading = false;
        }

        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
            _response.TrySetResult(false);
        }
    }
}
