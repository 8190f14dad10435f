/*
 * Signs a user in by one of three routes, guest, e-mail and password, or the phone's sign-in, each
 * of which builds a server login call and hands it to Login. Login disables every sign-in command,
 * runs the call, and on success saves the profile and the register model, records whether the user
 * is a guest, and replaces the application's main page. On failure or an exception it puts an
 * error message in Model.MessageModel and enables the commands again. The main page is swapped in
 * before UserLogin is broadcast.
 */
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
    /// Login page: signs in as a guest, with e-mail and password, or through the phone's sign-in
    /// (Google, Facebook, the store's account), stores the profile and opens the main page.
    /// </summary>
    public class LoginViewModel : ViewModelBase
    {
        private readonly IUserAccountService _userAccountService;
        private readonly UserProfileService _userProfileService;
        private readonly ITelemetryService _telemetryService;

        /// <summary>
        /// Holds the typed fields (Email, Password, DeveloperGuestId), IsLoading and the message
        /// shown after a failed sign-in.
        /// </summary>
        public LoginBindingModel Model { get; }

        public DelegateCommand LoginTappedCommand { get; }
        public DelegateCommand LoginGuestTappedCommand { get; }
        public DelegateCommand GoogleLoginCommand { get; }
        public DelegateCommand FacebookLoginCommand { get; }
        public DelegateCommand GooglePlayLoginTappedCommand { get; }
        public DelegateCommand CloseMessageModalCommand { get; }

        public LoginViewModel(IUserAccountService userAccountService, UserProfileService userProfileService, ITelemetryService telemetryService)
        {
            Model = new LoginBindingModel();
            _userAccountService = userAccountService;
            _userProfileService = userProfileService;
            _telemetryService = telemetryService;

            // All sign-in commands share CanExecute, so only one sign-in runs at a time.
            LoginTappedCommand = new DelegateCommand(async () => await LoginWithPassword()).ObservesCanExecute(() => CanExecute);
            LoginGuestTappedCommand = new DelegateCommand(async () => await LoginGuest()).ObservesCanExecute(() => CanExecute);
            GoogleLoginCommand = new DelegateCommand(async () => await LoginSocial(LoginProvider.Google)).ObservesCanExecute(() => CanExecute);
            FacebookLoginCommand = new DelegateCommand(async () => await LoginSocial(LoginProvider.Facebook)).ObservesCanExecute(() => CanExecute);
            // The store-account button is offered only for the CafeBazaar store type.
            GooglePlayLoginTappedCommand = new DelegateCommand(async () => await LoginSocial(LoginProvider.CafeBazaar)).ObservesCanExecute(() => CanExecute);
            // Only hides the message; it is not tied to CanExecute.
            CloseMessageModalCommand = new DelegateCommand(() => Model.MessageModel.IsVisible = false);
        }

        /// <summary>
        /// A new guest id each time, unless a developer id was typed in.
        /// </summary>
        private async Task LoginGuest()
        {
            // Only the generated ApplicationUserId and Culture are used from this profile.
            var guest = UserProfileService.GenerateGuestProfile();
            // With DeveloperGuestId empty the generated id is used; with any text typed, the login
            // goes to that id instead.
            var guestId = string.IsNullOrEmpty(Model.DeveloperGuestId) ? guest.ApplicationUserId : Model.DeveloperGuestId;

            // Guests get no register model, so null is saved in its place.
            await Login(() => _userAccountService.Login(guestId, guest.Culture, App.ConfigurationSettings.BeatMyTeamService.ProviderType),
                LoginProvider.Guest, null);
        }

        /// <summary>
        /// The e-mail and password are also kept as the register model, which the inactivity
        /// re-login sends at start-up.
        /// </summary>
        private async Task LoginWithPassword()
        {
            // The culture is always the configured default, not taken from the phone.
            var register = new RegisterModel
            {
                Email = Model.Email,
                Password = Model.Password,
                Culture = App.ConfigurationSettings.BeatMyTeamService.DefaultCulture
            };

            // The server login uses the typed e-mail and password directly; the register model is
            // only stored.
            await Login(() => _userAccountService.Login(Model.Email, Model.Password), LoginProvider.UsernamePassword, register);
        }

        /// <summary>
        /// The phone's sign-in gives the account as a register model; without one the sign-in is
        /// reported as unavailable.
        /// </summary>
        private async Task LoginSocial(LoginProvider provider)
        {
            // DependencyService.Get returns null when the platform registers no ISocialSignIn, and
            // that case is reported like a cancelled sign-in.
            var signIn = DependencyService.Get<ISocialSignIn>();
            var register = signIn == null ? null : await signIn.SignInAsync(provider);

            if (register == null)
            {
                // Returns before Login, so the commands were never disabled and need no reset.
                Model.MessageModel = new MessageModel(Translations.Get("Oops"), Translations.Get("Sign-in is not available"));
                return;
            }

            // The provider travels on to become the profile's only linked provider.
            await Login(() => _userAccountService.LoginSocial(register), provider, register);
        }

        private async Task Login(Func<Task<LoginResultDto>> login, LoginProvider provider, RegisterModel register)
        {
            // Every sign-in command observes this flag, so all five are disabled together until
            // Login finishes.
            CanExecute = false;
            Model.IsLoading = true;

            try
            {
                // The call is made inside the try, so a network exception ends in the catch below
                // and not in the command.
                var result = await login();

                // A null result counts as a failure, like any state other than LoginSuccessfull.
                if (result != null && result.LoginState == LoginState.LoginSuccessfull)
                {
                    var profile = result.LoginProfile;
                    // The server may return no culture; the configured default is used then.
                    var culture = profile.Culture ?? App.ConfigurationSettings.BeatMyTeamService.DefaultCulture;

                    // LinkedLoginProviders starts with just the provider used for this login.
                    await _userProfileService.SaveProfile(new UserInfoModel
                    {
                        UserId = profile.UserId,
                        ApplicationUserId = profile.Id,
                        AppToken = profile.AppToken,
                        Provider = profile.Provider,
                        Name = profile.FullName,
                        Image = profile.ImageUrl,
                        Culture = culture,
                        LinkedLoginProviders = new List<LoginProvider> { provider }
                    });
                    await _userProfileService.SaveRegisterModel(register);
                    // True only for the Guest provider; a Google or password login stores false.
                    Application.Current.Properties[Constants.IsGuest] = provider == LoginProvider.Guest;

                    await OpenMainPage(culture);
                    // Returns without resetting IsLoading or CanExecute, because the main page has
                    // already replaced this page.
                    return;
                }

                // UserDoesNotExist gets its own text; every other state, including a null result,
                // gets the generic error.
                Model.MessageModel = new MessageModel(Translations.Get("Oops"),
                    Translations.Get(result?.LoginState == LoginState.UserDoesNotExist ? "User does not exist" : "Error_Message"));
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
                // The exception is tracked and the user sees the same generic error as for a
                // refused login.
                Model.MessageModel = new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message"));
            }

            // Reached only after a failure, so the user can try again.
            Model.IsLoading = false;
            CanExecute = true;
        }

        /// <summary>
        /// Opens the main page as App.CurrentPage does for a stored profile.
        /// </summary>
        private async Task OpenMainPage(string culture)
        {
            // The culture is applied before the main page is constructed.
            App.SetCulture(culture);

            var mainPage = new Views.MainPage();
            // Waits 150 ms between building the page and swapping it in.
            await Task.Delay(150);
            // Replacing the root page discards the login page and its view model.
            Application.Current.MainPage = mainPage;

            // Sent after the swap, with the application as sender, so subscribers created with the
            // main page already exist.
            MessagingCenter.Send<object>(Application.Current, MessagingEvents.UserLogin);
        }

        public override void Subscribe()
        {
        }

        public override void Unsubscribe()
        {
        }
    }
}
