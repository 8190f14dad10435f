/*
 * Shows the sound and music switches and opens the language, terms of service and privacy popups
 * from the settings popup. Set reads the stored settings and the signed-in user's name into the
 * binding model; it runs when SetSettings arrives while subscribed and after each toggle. A toggle
 * saves the opposite of the stored flag, then calls Set, so the labels and button images always
 * match what was saved. Open shows a popup first and only then sends the message its view model
 * listens for.
 */
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Prism.Commands;
using Xamarin.Forms;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    /// <summary>
    /// Settings popup: the sound and music switches, kept in the stored user settings, and the way
    /// to the language, terms of service and privacy popups.
    /// </summary>
    public class SettingsViewModel : ViewModelBase
    {
        private readonly BMTNavigationService _navigationService;
        private readonly UserProfileService _userProfileService;

        public SettingsBindingModel Model { get; }

        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand SfxTappedCommand { get; }
        public DelegateCommand MusicTappedCommand { get; }
        public DelegateCommand ChangeLanguageCommand { get; }
        public DelegateCommand TermsOfServiceCommand { get; }
        public DelegateCommand PrivacyCommand { get; }

        public SettingsViewModel(BMTNavigationService navigationService, UserProfileService userProfileService)
        {
            Model = new SettingsBindingModel();
            _navigationService = navigationService;
            _userProfileService = userProfileService;

            // Not tied to a CanExecute flag, so closing works at any time.
            CloseTappedCommand = new DelegateCommand(async () => await _navigationService.BackNavigate());
            SfxTappedCommand = new DelegateCommand(async () => await ToggleSfx());
            MusicTappedCommand = new DelegateCommand(async () => await ToggleMusic());
            // Each opener pairs a new popup view with the message that makes its view model load.
            ChangeLanguageCommand = new DelegateCommand(async () => await Open(new ChangeLanguage(), MessagingEvents.SetChangeLanguage));
            TermsOfServiceCommand = new DelegateCommand(async () => await Open(new TermsOfService(), MessagingEvents.LoadTermsOfService));
            PrivacyCommand = new DelegateCommand(async () => await Open(new Privacy(), MessagingEvents.LoadPrivacy));
        }

        /// <summary>
        /// Reads the stored settings, not the current labels, so the display is rebuilt from the
        /// saved state each time.
        /// </summary>
        private void Set()
        {
            var settings = _userProfileService.CurrentSettings;

            // Null when there is no user info.
            Model.LoggedInUserName = Settings.UserInfo?.Name;
            // Label and button image follow the same flag: IsSFx true gives "On" with the green
            // button, false gives "Off" with the red one.
            Model.SfxOnLabel = Translations.Get(settings.IsSFx ? "On" : "Off");
            Model.SfxOnButton = ImageSource.FromFile(settings.IsSFx ? "settings_button_green" : "settings_button_red");
            Model.MusicOnLabel = Translations.Get(settings.IsMusic ? "On" : "Off");
            Model.MusicOnButton = ImageSource.FromFile(settings.IsMusic ? "settings_button_green" : "settings_button_red");
        }

        private async Task ToggleSfx()
        {
            // Inverts the stored value: with IsSFx true, false is saved, and Set then shows "Off"
            // and the red button.
            await _userProfileService.SaveSettings(isSfx: !_userProfileService.CurrentSettings.IsSFx);
            // Called only after the save finishes, so the display matches what was stored.
            Set();
        }

        private async Task ToggleMusic()
        {
            // The same inversion as ToggleSfx, applied to IsMusic.
            await _userProfileService.SaveSettings(isMusic: !_userProfileService.CurrentSettings.IsMusic);
            Set();
        }

        /// <summary>
        /// The popup is opened first, so its view model is subscribed when the message comes.
        /// </summary>
        private async Task Open(View view, string message)
        {
            await _navigationService.Navigate(view, PageType.Popup);
            // The message carries no data; the popup's view model loads its content when it
            // receives it.
            MessagingCenter.Send<object>(this, message);
        }

        public override void Subscribe()
        {
            // The SetSettings message only refreshes the display; it carries no settings of its
            // own.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetSettings, s => Set());
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetSettings);
        }
    }
}
