/*
 * Loads a user's notification preferences, shows each as a bindable item with a translated title
 * and description, and keeps an "all notifications" master toggle consistent with them. InitModel
 * runs whenever a SetNotificationPreferences message arrives after Subscribe. Each item's toggle
 * command calls TogglePreferenceState, which flips that item, sends it to the server and then
 * recomputes the master state. AllNotificationToggleCommand flips every item to one value and
 * sends the whole list. Local state is changed before each server call, and Unsubscribe stops
 * listening and disposes the model.
 */
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Services;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class NotificationPreferencesViewModel : ViewModelBase
    {
        #region Properties

        public NotificationPreferencesBindingModel Model { get; }

        #endregion

        #region Fields

        private readonly UserProfileService _userProfileService;
        private readonly NotificationService _notificationService;
        private readonly ITelemetryService _telemetryService;

        #endregion

        #region Commands

        public DelegateCommand CloseCommand { get; }
        public DelegateCommand AllNotificationToggleCommand { get; }

        #endregion

        #region Constructors

        public NotificationPreferencesViewModel(ITelemetryService telemetryService, NotificationService notificationService, UserProfileService userProfileService, BMTNavigationService navigationService)
        {
            Model = new NotificationPreferencesBindingModel();
            _userProfileService = userProfileService;
            _notificationService = notificationService;
            _telemetryService = telemetryService;

            // The navigation service is captured by the lambda instead of being kept in a field.
            CloseCommand = new DelegateCommand(async () => { await navigationService.BackNavigate(); });
            AllNotificationToggleCommand = new DelegateCommand(async () => { await ToggleAllPreferenceState(); });
        }

        #endregion

        #region Methods

        public async Task InitModel()
        {
            try
            {
                Model.IsLoading = true;

                // Keyed by the current profile's user id, so a profile must be loaded before this
                // runs.
                var notificationTypes = await _notificationService.GetNotificationPreferences(_userProfileService.CurrentProfile.UserId);

                if(notificationTypes != null) 
                {
                    // Select is lazy; the projection runs when the ObservableCollection is built,
                    // giving each item its own command. Translation keys join the type id and a
                    // suffix, e.g. id 3 looks up "3_Title" and "3_Description".
                    var notificationPreferences = notificationTypes.Select(x => new NotificationPreference
                    {
                        State = x.State,
                        NotificationTypeId = x.NotificationTypeId,
                        NotificationTypeTitle = Translations.Get((x.NotificationTypeId + "_Title")),
                        NotificationTypeDescription = Translations.Get((x.NotificationTypeId + "_Description")),
                        ToggleCommand = new DelegateCommand<NotificationPreference>(async (s) => { await TogglePreferenceState(s); }),
                    });

                    Model.SetPreferences(new ObservableCollection<NotificationPreference>(notificationPreferences));
                    // IsLoading is cleared here and again in the finally block, so a null result
                    // or an exception also ends the loading state.
                    Model.IsLoading = false;
                }

                //Init the state of the all notifications;
                Model.AllNotification.State = !Model.Preferences.Where(p => p.State == false).Any();
            }
            catch (Exception ex)
            {
                // Exceptions are tracked and not rethrown, so awaiting InitModel never fails.
                _telemetryService.TrackException(ex);
            }
            finally
            {
                Model.IsLoading = false;
            }
        }

        public async Task ToggleAllPreferenceState()
        {
            // The new value is the inverse of the master toggle, not of any item: with the master
            // off and two of three items on, all three become on.
            var state = !Model.AllNotification.State;

            Model.Preferences.ForEach(preferences =>
            {
                preferences.State = state;
            });

            // ToList materializes the DTOs before the await, one per preference, all with the
            // current user id.
            var notificationPreferences = Model.Preferences.Select(s => new NotificationPreferenceDto()
            {
                NotificationTypeId = s.NotificationTypeId,
                State = s.State,
                UserId = _userProfileService.CurrentProfile.UserId
            }).ToList();

            await _notificationService.UpdateNotificationPreferences(_userProfileService.CurrentProfile.UserId, notificationPreferences);
        }

        public async Task TogglePreferenceState(NotificationPreference preference)
        {
            // Flipped locally first, so the UI updates before the server call completes.
            preference.State = !preference.State;

            var notificationPreference = new NotificationPreferenceDto()
            {
                NotificationTypeId = preference.NotificationTypeId,
                State = preference.State,
                UserId = _userProfileService.CurrentProfile.UserId
            };

            await _notificationService.UpdateNotificationPreferences(_userProfileService.CurrentProfile.UserId, new List<NotificationPreferenceDto>
            {
                notificationPreference
            });

            // Recomputes the master toggle: any item off clears it, and no item off sets it. With
            // three items, turning one off while the master is on clears it; turning that one back
            // on leaves zero off, so the master is set again.
            if (Model.Preferences.Where(p => p.State == false).Count() >= 1 && Model.AllNotification.State == true)
            {
                Model.AllNotification.State = false;
            }
            else if (Model.Preferences.Where(p => p.State == false).Count() == 0 && Model.AllNotification.State == false)
            {
                Model.AllNotification.State = true;
            }
        }

        #endregion

        #region Lifecycle

        public override void Subscribe()
        {
            // Each message reloads the whole list from the server.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetNotificationPreferences, async (o) =>
            {
                await InitModel();
            });
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetNotificationPreferences);

            // Model is created once in the constructor, and this disposes that instance.
            Model.Dispose();
        }

        #endregion
    }
}
