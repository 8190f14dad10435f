/*
 * Shows the PromoteDemote popup through the navigation service when the promotion setting is off
 * and the card-battle flag is not set. After that, it sends null to clear the modal notifications.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Helpers;
using Talvoto.BeatMyTeam.XF.Views;
using Settings = Talvoto.BeatMyTeam.XF.Helpers.Settings;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace Talvoto.BeatMyTeam.XF.Services
{
    public class PromotionService : IPromotionService
    {
        public int CurrentGoalCount { get; set; }
        private readonly BMTNavigationService _navigationService;
        private bool IsCardBattle { get; set; }
        public PromotionService(BMTNavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        /// <summary>
        /// Queues the work on the main thread and returns at once, so the returned task has already
        /// finished before the popup appears.
        /// </summary>
        public async Task HandlePromotion()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!Settings.IsPromotion)
                {
                    if (IsCardBattle)
                    {
                        return;
                    }

                    await _navigationService.Navigate(new PromoteDemote(), Enums.PageType.Popup, null, false);
                    // Sends null as the notification model once the popup has been shown.
                    MessagingCenter.Send<object, NotificationBindingModel>(this, MessagingEvents.SetModalNotificantions, null);
                    return;
                }
            });
        }
    }
}
