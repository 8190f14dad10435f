/*
 * Shows a paged list of the user's notifications. A SetNotifications message loads the first page,
 * and LoadMoreItemsCommand fetches the next one, skipping as many items as the non-modal ones
 * already loaded. Get calls GetNotifications, which keeps only notifications within their active
 * window and builds binding models with translated titles and messages, then replaces or extends
 * Model.Items, broadcasts the new page via SetBellNotificantions and marks notifications old on
 * the server. CanExecute is cleared during loads and navigation, and all three commands observe
 * it, so they are disabled meanwhile.
 */
#region

using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enums;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Interfaces;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Talvoto.BeatMyTeam.XF.Views;
using Newtonsoft.Json;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

#endregion

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class NotificationsViewModel : ViewModelBase, IPagination
    {
        #region Fields
        private readonly BMTNavigationService _navigationService;
        private readonly UserProfileService _userProfileService;
        private readonly INotificationService _notificationService;
        private readonly ITelemetryService _telemetryService;
        #endregion

        #region Properties
        public NotificationBindingModel Model { get; }
        /// <summary>
        /// Used for both the first page and each further page.
        /// </summary>
        public int PageSize { get; set; } = 10;
        public bool HasMoreItems { get; set; }
        #endregion

        #region Commands
        public DelegateCommand CloseTappedCommand { get; set; }
        public DelegateCommand <object> UserCommand { get; set; }
        public DelegateCommand PreferencesSettingsCommand { get; }
        public DelegateCommand LoadMoreItemsCommand { get; set;}
        #endregion

        #region Methods
        public async Task NavigateToPreferences()
        {
            // Clearing CanExecute disables all three commands until navigation returns.
            CanExecute = false;
            await _navigationService.Navigate(new NotificationPreferences(), PageType.Popup, null, false);
            // Sent after the popup navigation completes, so the preferences view model, subscribed
            // to this message, loads its data.
            MessagingCenter.Send<object>(this, MessagingEvents.SetNotificationPreferences);
            CanExecute = true;
        }

        private string GetTitle(long notificationTypeId)
        {
            // Demotion gets its own title; every other type shares the congratulation title.
            if (notificationTypeId == (long)API.DTOs.CoreService.Enums.NotificationType.Demotion)
            {
                return Translations.Get("YOU'VE BEEN DEMOTED");
            }

            return Translations.Get("Congratulations!");
        }

        /// <summary>
        /// A skip of 0 means a fresh load that replaces the list; any other skip appends.
        /// </summary>
        private async Task Get(int pageSize, int skipSize = 0)
        {
            CanExecute = false;

            try
            {
                Model.IsLoading = true;

                var userProfile = _userProfileService.CurrentProfile;
                var items = await GetNotifications(userProfile.UserId, pageSize, skipSize);

                // Modal items are dropped and the non-modal ones kept, so a page is appended after
                // the items already loaded; a load from skip 0 replaces them instead.
                var baseItems = skipSize == 0
                    ? new List<NotificationItemBindingModel>()
                    : new List<NotificationItemBindingModel>(Model.Items.Where(x => !x.IsModal));
                
                baseItems.AddRange(items);
                
                Model.Items = baseItems;

                // Broadcasts only the newly fetched page, not the combined list.
                MessagingCenter.Send<object, List<NotificationItemBindingModel>>(this, MessagingEvents.SetBellNotificantions, items);

                Model.IsLoading = false;

                // Runs after the items are shown; if the fetch throws, this is skipped.
                await _notificationService.MarkAsOld(userProfile.UserId);
            }
            catch (Exception e)
            {
                // The exception itself is tracked and the loading state is cleared.
                _telemetryService.TrackException(e);
                Model.IsLoading = false;
            }

            // Reached after both success and a caught failure, so the commands are re-enabled
            // either way.
            CanExecute = true;
        }

        public async Task LoadMoreItemsAsync()
        {
            // Skip equals the non-modal count, e.g. 10 loaded items give skip 10 and a request for
            // the next 10.
            await Get(PageSize, Model.Items.Count(x => !x.IsModal));
        }

        private async Task<List<NotificationItemBindingModel>> GetNotifications(long userId, int pageSize, int skipSize)
        {
            var result = new List<NotificationItemBindingModel>();
            
            var notifications = await _notificationService.GetNotifications(userId, pageSize, skipSize);
            
            if (notifications != null && notifications.Any())
            {
                // Keeps notifications whose window contains the current UTC time; a missing start
                // counts as DateTime.MinValue and a missing expiry as DateTime.MaxValue, so null
                // bounds are open. A null start with an expiry in the past is dropped.
                foreach (var item in notifications.Where(n => DateTime.UtcNow >= (n.StartDate ?? DateTime.MinValue) && DateTime.UtcNow <= (n.ExpirationDate ?? DateTime.MaxValue)))
                {
                    // MessageParams is a JSON string array; when it is absent a single empty
                    // string is used, so params_[0] exists for the JoinedForFree branch.
                    var params_ = item.MessageParams != null ? JsonConvert.DeserializeObject<string[]>(item.MessageParams) : new[] { "" };

                    // Every item built here is active and non-modal, and CreatedDate is converted
                    // to local time. JoinedForFree shows its first parameter as is; other types
                    // use the translation keyed by the enum name as a format string, so a
                    // translation containing {0} receives params_[0].
                    result.Add(new NotificationItemBindingModel
                    {
                        Active = true,
                        ContentType = item.ContentType,
                        ContentValue = item.ContentValue,
                        ContestId = item.ContestId,
                        Id = item.NotificationId,
                        IsModal = false,
                        StartDate = item.StartDate,
                        ExpirationDate = item.ExpirationDate,
                        CreatedDate = item.CreatedDate.ToLocalTime(),
                        Title = GetTitle(item.NotificationTypeId),
                        NotificationTypeName = ((API.DTOs.CoreService.Enums.NotificationType)item.NotificationTypeId).ToString(),
                        Message = item.NotificationTypeId == (long)API.DTOs.CoreService.Enums.NotificationType.JoinedForFree
                            ? params_[0]
                            : string.Format(Translations.Get(((API.DTOs.CoreService.Enums.NotificationType)item.NotificationTypeId).ToString()), params_),
                        New = item.IsNew,
                        NotificationTypeId = item.NotificationTypeId,
                        PackId = item.PackId,
                        ReachedDivisionLevelId = item.ReachedDivisionLevelId,
                        Read = item.IsRead
                    });
                }
            }
            
            return result;
        }
        #endregion

        #region Constructors

        public override void Subscribe()
        {
            // A SetNotifications message reloads from the first page, skipping 0, and replaces
            // the items already shown.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetNotifications, async obj => { await Get(PageSize, 0); });
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetNotifications);
        }

        public NotificationsViewModel(BMTNavigationService navigationService, INotificationService notificationService, ITelemetryService telemetryService, 
            UserProfileService userProfileService) : base()
        {
            // Model is created before any command or message can call Get, which reads and writes
            // Model.Items.
            Model = new NotificationBindingModel();
            _navigationService = navigationService;
            _userProfileService = userProfileService;
            _notificationService = notificationService;
            _telemetryService = telemetryService;

            //Commands
            CloseTappedCommand = new DelegateCommand(async () => { await navigationService.BackNavigate(); })
                .ObservesCanExecute(() => CanExecute);

            LoadMoreItemsCommand = new DelegateCommand(async () => { await LoadMoreItemsAsync(); })
                .ObservesCanExecute(() => CanExecute);

            PreferencesSettingsCommand = new DelegateCommand(async () => { await NavigateToPreferences(); })
                .ObservesCanExecute(() => CanExecute);
        }
        #endregion
    }
}
