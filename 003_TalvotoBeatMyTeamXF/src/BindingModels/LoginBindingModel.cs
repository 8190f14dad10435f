/*
 * Holds login form state: email, password, loading and message state, plus one enable flag per
 * sign-in provider. The constructor calls EnableLoginProviders, which sets the flags once from
 * App.ConfigurationSettings.BeatMyTeamService: first from its LoginProviders list, then from its
 * ProviderType string, which can override the list. A ProviderType that fails to parse is sent to
 * the telemetry service resolved from the Prism container, and the list-based flags stay as set.
 */
using Talvoto.BeatMyTeam.API.DTOs.Enums;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using System;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class LoginBindingModel : BindingModelBase
    {
        private string _email;
        private bool _IsLogin;
        private string _password;
        private string _LoginUrl;
        private bool _isLoading;
        public string _DeveloperGuestId;
        private bool _usernamePasswordLoginEnabled;
        private bool _facebookLoginEnabled;
        private bool _googleLoginEnabled;
        private bool _googlePlayLoginEnabled;
        private bool _guestLoginEnabled;
        public MessageModel MessageModel { get => _messageModel; set => SetProperty(ref _messageModel, value); }
        public string Email { get => _email; set => SetProperty(ref _email, value); }

        public bool IsLogin { get => _IsLogin; set => SetProperty(ref _IsLogin, value); }
        public string LoginUrl { get => _LoginUrl; set => SetProperty(ref _LoginUrl, value); }
        public string Password { get => _password; set => SetProperty(ref _password, value); }
        public bool IsLoading { get => _isLoading; set => SetProperty(ref _isLoading, value); }
        public string DeveloperGuestId { get => _DeveloperGuestId; set => SetProperty(ref _DeveloperGuestId, value); }
        public bool UsernamePasswordLoginEnabled { get => _usernamePasswordLoginEnabled; set => SetProperty(ref _usernamePasswordLoginEnabled, value); }
        public bool FacebookLoginEnabled { get => _facebookLoginEnabled; set => SetProperty(ref _facebookLoginEnabled, value); }
        public bool GoogleLoginEnabled { get => _googleLoginEnabled; set => SetProperty(ref _googleLoginEnabled, value); }
        public bool GooglePlayLoginEnabled { get => _googlePlayLoginEnabled; set => SetProperty(ref _googlePlayLoginEnabled, value); }
        public bool GuestLoginEnabled { get => _guestLoginEnabled; set => SetProperty(ref _guestLoginEnabled, value); }
        /// <summary>
        /// IsGoShop has no setter and always returns false.
        /// </summary>
        public bool IsGoShop { get { return false; } }
        private MessageModel _messageModel;

        public LoginBindingModel()
        {
            EnableLoginProviders();
        }

        void EnableLoginProviders()
        {
            MessageModel = new MessageModel(null,null,false,true,null);
            GooglePlayLoginEnabled = false;
            // Listed providers switch their flag on; unlisted ones stay at the bool default of
            // false, and a duplicate entry only sets the same flag again. Google Play has no case
            // here, so only the ProviderType branch below can enable it.
            foreach (LoginProvider loginProvider in App.ConfigurationSettings.BeatMyTeamService.LoginProviders)
            {
                switch (loginProvider)
                {
                    case LoginProvider.UsernamePassword:
                        UsernamePasswordLoginEnabled = true;
                        break;
                    case LoginProvider.Facebook:
                        FacebookLoginEnabled = true;
                        break;
                    case LoginProvider.Google:
                        GoogleLoginEnabled = true;
                        break;
                    case LoginProvider.Guest:
                        GuestLoginEnabled = true;
                        break;
                    default:
                        break;
                }
            }
            try
            {

                // Parsing ignores case, so "cafebazaar" matches CafeBazaar; a null or unmatched
                // name throws ArgumentException or its subclass ArgumentNullException, both caught
                // below.
                ProviderType providerType =
                    (ProviderType) Enum.Parse(typeof(ProviderType), App.ConfigurationSettings.BeatMyTeamService.ProviderType, true);

                // Enum.Parse also accepts numeric text such as "99" and returns that value even
                // when no member has it, so IsDefined is what keeps undefined numbers out of the
                // switch.
                bool isValid = Enum.IsDefined(typeof(ProviderType), providerType);

                if (isValid)
                {
                    switch (providerType)
                    {
                        // CafeBazaar overrides the list: Google Play and guest sign-in become the
                        // only enabled providers. Any other defined ProviderType leaves the flags
                        // as the loop set them.
                        case ProviderType.CafeBazaar:
                            GooglePlayLoginEnabled = true;
                            UsernamePasswordLoginEnabled = false;
                            GoogleLoginEnabled = false;
                            FacebookLoginEnabled = false;
                            GuestLoginEnabled = true;
                            break;

                    }
                }
            }
            catch (ArgumentException e)
            {
                ((ITelemetryService)Prism.PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService))).TrackException(e, null);
            }
            
        }
    }
}
