/*
 * Keeps the state of a settings screen for binding: label text and button images for sound
 * effects, music and offers, layout sizes for the header and bottom bars and the popup margin, and
 * account and loading flags for the Google sign-in area. The constructor gives every toggle the
 * translated "On" label and the same "settings_button_green" image, and takes the sizes from
 * Converter so they follow the screen. Every other member keeps its type default, so the user name
 * is null and all four flags are false until set.
 */
using Talvoto.BeatMyTeam.XF.Helpers;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.BindingModels
{
    public class SettingsBindingModel : BindingModelBase
    {
        #region Members

        string _sfxOnLabel;
        string _musicOnLabel;
        /// <summary>
        /// Holds text, not a bool, despite its name, so a binding reads whatever string the caller
        /// stores.
        /// </summary>
        string _isMusicOnVisible;
        string _offersOnLabel;
        double _headerBarRowHeight;
        ImageSource _sfxOnButton;
        ImageSource _musicOnButton;
        ImageSource _offersOnButton;
        /// <summary>
        /// Thickness is a struct, so the property returns a copy. To change the margin, assign a
        /// new Thickness.
        /// </summary>
        Thickness _popupMargin;
        double _bottomBarRowHeight;
        string _loggedInUserName;
        /// <summary>
        /// These three flags are independent fields. Nothing here keeps login and logout display
        /// opposite to each other or ties either one to the association flag.
        /// </summary>
        bool _isGoogleAccountAssociated;
        bool _isGoogleLogoutDisplayed;
        bool _isGoogleLoginDisplayed;
        bool _isLoading;

        public string MusicOnLabel
        {
            set => SetProperty(ref _musicOnLabel, value);
            get => _musicOnLabel;
        }

        public ImageSource MusicOnButton
        {
            set => SetProperty(ref _musicOnButton, value);
            get => _musicOnButton;
        }

        public string SfxOnLabel
        {
            set => SetProperty(ref _sfxOnLabel, value);
            get => _sfxOnLabel;
        }

        public ImageSource SfxOnButton
        {
            set => SetProperty(ref _sfxOnButton, value);
            get => _sfxOnButton;
        }

        public string OffersOnLabel
        {
            set => SetProperty(ref _offersOnLabel, value);
            get => _offersOnLabel;
        }

        public ImageSource OffersOnButton
        {
            set => SetProperty(ref _offersOnButton, value);
            get => _offersOnButton;
        }

        public string IsMusicOnVisible
        {
            set => SetProperty(ref _isMusicOnVisible, value);
            get => _isMusicOnVisible;
        }

        public double HeaderBarRowHeight
        {
            set => SetProperty(ref _headerBarRowHeight, value);
            get => _headerBarRowHeight;
        }

        public double BottomBarRowHeight
        {
            set => SetProperty(ref _bottomBarRowHeight, value);
            get => _bottomBarRowHeight;
        }

        public Thickness PopupMargin
        {
            set => SetProperty(ref _popupMargin, value);
            get => _popupMargin;
        }

        public string LoggedInUserName
        {
            set => SetProperty(ref _loggedInUserName, value);
            get => _loggedInUserName;
        }

        public bool IsGoogleAccountAssociated
        {
            set => SetProperty(ref _isGoogleAccountAssociated, value);
            get => _isGoogleAccountAssociated;
        }

        public bool IsGoogleLogoutDisplayed
        {
            set => SetProperty(ref _isGoogleLogoutDisplayed, value);
            get => _isGoogleLogoutDisplayed;
        }

        public bool IsGoogleLoginDisplayed
        {
            set => SetProperty(ref _isGoogleLoginDisplayed, value);
            get => _isGoogleLoginDisplayed;
        }

        public bool IsLoading
        {
            set => SetProperty(ref _isLoading, value);
            get => _isLoading;
        }

        #endregion

        public SettingsBindingModel()
        {
            SfxOnLabel = Translations.Get("On");
            MusicOnLabel = Translations.Get("On");
            OffersOnLabel = Translations.Get("On");

            // Both row heights use ToScreenWidth, not ToScreenHeight, so they scale with the
            // screen width.
            PopupMargin = Converter.Thickness(0.7, 36);
            HeaderBarRowHeight = Converter.ToScreenWidth(8);
            BottomBarRowHeight = Converter.ToScreenWidth(2);
            // All three toggles start with one shared image name, matching the "On" labels above.
            // A toggle that changes needs both its label and its image updated.
            SfxOnButton = ImageSource.FromFile("settings_button_green");
            MusicOnButton = ImageSource.FromFile("settings_button_green");
            OffersOnButton = ImageSource.FromFile("settings_button_green");
        }
    }

}
