using System;
using System.Threading.Tasks;
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Enumerations;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Talvoto.BeatMyTeam.XF.Services;
using Prism.Commands;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.ViewModels
{
    /// <summary>
    /// Behind the main page, its splash and its Error and Loading overlays: shows the messages and
    /// the loading state that every screen sends, and the splash progress.
    /// </summary>
    public class MainPageViewModel : BindableBase
    {
        private readonly UserProfileService _userProfileService;

        public MainPageBindingModel Model { get; }

        public DelegateCommand CloseMessageModalCommand { get; }
        public DelegateCommand GoToShopCommand { get; }
        public DelegateCommand MusicCommand { get; }

        public MainPageViewModel(UserProfileService userProfileService)
        {
            _userProfileService = userProfileService;
            Model = new MainPageBindingModel();

            CloseMessageModalCommand = new DelegateCommand(CloseMessageModal);
            GoToShopCommand = new DelegateCommand(GoToShop);
            MusicCommand = new DelegateCommand(async () => await ToggleMusic());

            // The splash reports progress from the start, before the page calls Init.
            MessagingCenter.Subscribe<object, int>(this, MessagingEvents.SplashLoading, (s, progress) => SetProgress(progress));
        }

        /// <summary>
        /// Called by the main page once it adds the Error and Loading overlays.
        /// </summary>
        public void Init()
        {
            MessagingCenter.Unsubscribe<object, MessageModel>(this, MessagingEvents.SetMessageModal);
            MessagingCenter.Unsubscribe<object, bool>(this, MessagingEvents.SetLoading);
            MessagingCenter.Unsubscribe<object, string>(this, MessagingEvents.SetLoadingLogo);

            MessagingCenter.Subscribe<object, MessageModel>(this, MessagingEvents.SetMessageModal, (s, message) => Model.MessageModel = message);
            MessagingCenter.Subscribe<object, bool>(this, MessagingEvents.SetLoading, (s, isLoading) => Model.LoadingIsVisible = isLoading);
            MessagingCenter.Subscribe<object, string>(this, MessagingEvents.SetLoadingLogo, (s, logo) => Model.LoadingLogo = logo);
        }

        /// <summary>
        /// The progress is a percentage; the tip text moves on every 20 percent.
        /// </summary>
        private void SetProgress(int progress)
        {
            Model.Tip = progress;
            Model.Description = Model.Desc[Math.Min(Math.Max(progress, 0) / 20, Model.Desc.Count - 1)];
        }

        private void CloseMessageModal()
        {
            Model.MessageModel.IsVisible = false;
        }

        private void GoToShop()
        {
            CloseMessageModal();
            MessagingCenter.Send<object, ViewEnumeration>(this, MessagingEvents.ChangeMenuSelectedItem, ViewEnumeration.Shop);
        }

        private async Task ToggleMusic()
        {
            Model.IsMusic = !Model.IsMusic;
            await _userProfileService.SaveSettings(isMusic: Model.IsMusic);
        }
    }
}
