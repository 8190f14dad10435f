/*
 * Lets the user pick an app language from a list the user service supplies. The list is loaded
 * only when a SetChangeLanguage message arrives while the view model is subscribed. Choosing a
 * language saves it on the server for the current user, then in the user profile, applies the
 * culture to the app, leaves the page and opens the CloseApplication popup. A refusal shows an
 * error message, and every exception is sent to telemetry instead of reaching the caller.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views.Popups;
using Prism.Commands;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ChangeLanguageViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ITelemetryService _telemetryService;
        private readonly UserProfileService _userProfileService;
        private readonly BMTNavigationService _navigationService;

        public ChangeLanguageBindingModel Model { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand<object> SelectedLanguageCommand { get; }

        public ChangeLanguageViewModel(BMTNavigationService navigationService, IUserService userService, ITelemetryService telemetryService, UserProfileService userProfileService)
        {
            Model = new ChangeLanguageBindingModel();
            _userService = userService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;
            _userProfileService = userProfileService;

            // The commands run async lambdas that DelegateCommand does not await, so each target
            // method catches its own exceptions.
            CloseTappedCommand = new DelegateCommand(async () => { await Close(); });
            SelectedLanguageCommand = new DelegateCommand<object>(async (o) => { await SelectedLanguage(o); });
        }

        /// <summary>
        /// Maps each LanguageDto to a LanguagesBindingModel, with Name becoming Language, in a
        /// fresh collection that replaces Model.Languages whole.
        /// </summary>
        private async Task Init()
        {
            try
            {
                var response = await _userService.GetLanguages();
                var resultList = new ObservableCollection<LanguagesBindingModel>();
                foreach (LanguageDto data in response)
                {
                    resultList.Add(new LanguagesBindingModel
                    {
                        Id = data.Id,
                        Language = data.Name,
                        Culture = data.Culture,
                    });
                }

                // Neither assignment happens if GetLanguages throws, so IsLoading keeps its value
                // and the old list stays.
                Model.IsLoading = false;
                Model.Languages = resultList;
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }

        private async Task Close()
        {
            await _navigationService.BackNavigate();
        }

        /// <summary>
        /// The command parameter is cast directly, so anything other than a LanguagesBindingModel
        /// throws here and ends up in the catch below.
        /// </summary>
        private async Task SelectedLanguage(object obj)
        {
            try
            {
                var selectedLanguage = (LanguagesBindingModel)obj;
                var response = await _userService.SetLanguage(selectedLanguage.Id, Settings.UserInfo.Id);
                // Culture is stored in the profile and applied to the app only after the server
                // accepts the change.
                if (response)
                {
                    await _userProfileService.SetUserProfileCulture(selectedLanguage.Culture);

                    App.SetCulture(selectedLanguage.Culture);
                    await _navigationService.BackNavigate();
                    // The popup is opened only after the language page has been left.
                    await _navigationService.Navigate(new CloseApplication(), PageType.Popup, null, false);
                }
                else
                {
                    // Uses the literal "SetMessage" key rather than a MessagingEvents constant, so
                    // listeners must subscribe with that exact string.
                    MessagingCenter.Send<object, string>(this, "SetMessage", Translations.Get("Error_Message"));
                    _telemetryService.TrackException(new Exception($"SelectedLanguage() is null UserId = {Settings.UserInfo.Id}"));
                }
            }
            catch (Exception ex)
            {
                _telemetryService.TrackException(ex);
            }
        }


        public override void Subscribe()
        {
            // Init runs again on every SetChangeLanguage message, rebuilding the list each time.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetChangeLanguage, async s =>
            {
                await Init();
            });
        }

        public override void Unsubscribe()
        {
            // The type argument matches the one in Subscribe, which the removal needs in order to
            // find the registration.
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetChangeLanguage);
        }
    }
}
