/*
 * Handles a change in notifications: it first asks listeners to refresh the notification bell
 * count, then runs the promotion check.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using System;
using Talvoto.BeatMyTeam.XF.Interfaces;
namespace Talvoto.BeatMyTeam.XF.Services
{
    public class NotificationHandlingService : INotificationHandlingService
    {
        private readonly IPromotionService _promotionService;
        public NotificationHandlingService(IPromotionService promotionService)
        {
            _promotionService = promotionService;
        }

        public async Task HandleNotificationChanges()
        {
            MessagingCenter.Send<object>(this, MessagingEvents.SetNotificationBellCount);
            await _promotionService.HandlePromotion();
        }
    }
}
