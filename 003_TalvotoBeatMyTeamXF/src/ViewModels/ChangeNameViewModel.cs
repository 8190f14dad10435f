/*
 * Saves Model.Username as the current user's name. While the request runs it shows a loading
 * indicator. On success it updates the cached user info, navigates back and broadcasts the new
 * name. On refusal it shows an error modal. Subscribe and Unsubscribe are empty, so this view
 * model handles no messages.
 */
using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class ChangeNameViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;

        public ChangeNameBindingModel Model { get; }
        public DelegateCommand SaveCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }

        public ChangeNameViewModel(BMTNavigationService navigationService, IUserService userService, ITelemetryService telemetryService)
        {
            Model = new ChangeNameBindingModel();
            _userService = userService;
            _telemetryService = telemetryService;
            _navigationService = navigationService;

            SaveCommand = new DelegateCommand(async () => { await SaveName(); });
            // Captures the constructor parameter, the same object that is stored in
            // _navigationService.
            CloseTappedCommand = new DelegateCommand(async () => { await navigationService.BackNavigate(); } );
        }


        private async Task SaveName()
        {
            // Paired with the SetLoading false message after the try/catch, which runs on success,
            // refusal and exception alike.
            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, true);
            try
            {
                var response = await _userService.SetName(Model.Username, Settings.UserInfo.Id);
                if (response)
                {
                    // The local setting changes only after the server accepts the name, and before
                    // the UpdateUserName broadcast goes out.
                    Settings.UserInfo.Name = Model.Username;
                    await _navigationService.BackNavigate();

                    // Sent only after BackNavigate has completed.
                    MessagingCenter.Send<object, string>(this, MessagingEvents.UpdateUserName, Model.Username);
                }
                else
                {
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(Translations.Get("Oops"), Translations.Get("Error_Message")));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only tracked; unlike a refusal, they show the user no message.
                _telemetryService.TrackException(ex);
            }

            MessagingCenter.Send<object, bool>(this, MessagingEvents.SetLoading, false);
        }

        public override void Subscribe()
        {

        }

        public override void Unsubscribe()
        {

        }
    }
}
