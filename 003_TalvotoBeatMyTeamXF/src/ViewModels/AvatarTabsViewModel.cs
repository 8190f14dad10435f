/*
 * Backs the avatar picker: it loads the available avatars, filters them by tab and saves the one
 * the user selects. Loading starts only when a SetAvatarTabs message arrives after Subscribe, and
 * it fills AllAvatarList plus a Male-filtered AvatarList. The tab commands rebuild AvatarList from
 * AllAvatarList and set one of three mutually exclusive active-tab flags. Selecting an avatar
 * sends its URI to the user service and, on success, updates local state, broadcasts the change
 * and navigates back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.API.DTOs.CoreService;
using Talvoto.BeatMyTeam.Services.Interfaces;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism;
using Prism.Commands;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    public class AvatarTabsViewModel : ViewModelBase
    {
        private readonly IUserService _userService;
        private readonly ITelemetryService _telemetryService;
        private readonly BMTNavigationService _navigationService;
        public AvatarBindingModel Model { get; }

        private async Task Init()
        {
            // The loading flag is cleared only after both lists are built, so the view stays in
            // its loading state until the list is filled.
            Model.AvatarIsLoading = true;
            try
            {
                var avatarsList = await _userService.GetAvatars();

                // for All
                Model.AllAvatarList = new ObservableCollection<AvatarDto>(avatarsList.ToList());

                // for Males
                Model.AvatarList = new ObservableCollection<AvatarDto>(Model.AllAvatarList.Where(avatar => avatar.AvatarType == AvatarType.Male));
                Model.AvatarIsLoading = false;
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
                MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
            }
        }



        public DelegateCommand MaleTabCommand { get; }
        public DelegateCommand FemaleTabCommand { get; }
        public DelegateCommand ObjectTabCommand { get; }
        public DelegateCommand ChangeNameCommand { get; }
        public DelegateCommand AvatarViewCommand { get; }
        public DelegateCommand CloseTappedCommand { get; }
        public DelegateCommand SelectedAvatarCommand { get; }


        private void SwitchTabs(string tab)
        {
            // The tab change is broadcast before the null check, so listeners hear about it even
            // when the avatars have not loaded yet and the flags and list stay unchanged.
            MessagingCenter.Send<AvatarTabsViewModel, string>(this, MessagingEvents.ChangeAvatarTabs, tab);
            if (Model.AllAvatarList == null) return;

            // Matching is exact and case-sensitive. Any other string changes nothing beyond the
            // message already sent.
            switch (tab)
            {
                case "Male":
                    Model.MaleTabIsActive = true;
                    // Chained assignment clears the other two flags, so exactly one tab is active
                    // after each recognised switch.
                    Model.FemaleTabIsActive = Model.ObjectTabIsActive = false;
                    // for Males
                    Model.AvatarList = new ObservableCollection<AvatarDto>(Model.AllAvatarList.Where(avatar => avatar.AvatarType == AvatarType.Male));
                    break;
                case "Female":
                    Model.FemaleTabIsActive = true;
                    Model.MaleTabIsActive = Model.ObjectTabIsActive = false;
                    // for Females
                    Model.AvatarList = new ObservableCollection<AvatarDto>(Model.AllAvatarList.Where(avatar => avatar.AvatarType == AvatarType.Female));
                    break;
                case "Object":
                    Model.ObjectTabIsActive = true;
                    Model.FemaleTabIsActive = Model.MaleTabIsActive = false;
                    // for Objects
                    Model.AvatarList = new ObservableCollection<AvatarDto>(Model.AllAvatarList.Where(avatar => avatar.AvatarType == AvatarType.Object));
                    break;
            }
        }

        public override void Subscribe()
        {
            // Each SetAvatarTabs message triggers a fresh load, replacing both lists.
            MessagingCenter.Subscribe<object>(this, MessagingEvents.SetAvatarTabs, async (s) =>
            {
                await Init();
            });
        }

        public override void Unsubscribe()
        {
            MessagingCenter.Unsubscribe<object>(this, MessagingEvents.SetAvatarTabs);
        }

        private async Task SetAvatar()
        {
            // The profile service is resolved from the Prism container on each call rather than
            // injected. Its CurrentProfile supplies the user id for the request.
            var userProfileService = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(UserProfileService)) as UserProfileService;
            try
            {
                var success = await _userService.SetAvatar(Model.SelectedAvatar.Uri, userProfileService.CurrentProfile.UserId);
                if (success)
                {
                    // The stored user info and the model are updated before the UpdateAvatar
                    // broadcast and before navigating back.
                    Settings.UserInfo.ImageUrl = Model.SelectedAvatar.Uri;
                    Model.UserImage = Model.SelectedAvatar.Uri;
                    MessagingCenter.Send<object, string>(this, MessagingEvents.UpdateAvatar, Model.SelectedAvatar.Uri);
                    await _navigationService.BackNavigate();
                }
                else
                {
                    // A false result from the service shows an error modal. An exception is only
                    // tracked, with no modal.
                    MessagingCenter.Send<object, MessageModel>(this, MessagingEvents.SetMessageModal, new MessageModel(
                    Translations.Get("Oops"), Translations.Get("Error_Message"), false, true));
                }
            }
            catch (Exception e)
            {
                _telemetryService.TrackException(e);
            }
        }

        public AvatarTabsViewModel(IUserService userService, BMTNavigationService navigationService, ITelemetryService telemetryService)
        {
            Model = new AvatarBindingModel();
            _userService = userService;
            _navigationService = navigationService;
            _telemetryService = telemetryService;

            // Each tab command is bound to a fixed tab name that must match a case in SwitchTabs.
            MaleTabCommand = new DelegateCommand(() => SwitchTabs("Male"));

            FemaleTabCommand = new DelegateCommand(() => SwitchTabs("Female"));

            ObjectTabCommand = new DelegateCommand(() => SwitchTabs("Object"));

            SelectedAvatarCommand = new DelegateCommand(async () => await SetAvatar());

            CloseTappedCommand = new DelegateCommand(async () => await navigationService.BackNavigate());


        }
    }
}
