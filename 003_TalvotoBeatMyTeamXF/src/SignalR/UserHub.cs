/*
 * Connects to the user hub under a user id and registers two handlers that take no arguments.
 * "GoldOrDiamondsChanged" resolves HeaderViewModel from the Prism container and awaits its
 * UpdateUserInfo. "NotificationsChanged" sends three messages in turn: SetDivisionChanged,
 * SetNotificationBellCount with no count, and SetModalNotificantions with a null model.
 */
using Talvoto.BeatMyTeam.XF.BindingModels;
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.ViewModels;
using Prism;
using Prism.Ioc;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.SignalR
{
    public class UserHub : SignalRBase
    {
        public UserHub() : base(HubTypes.userHub)
        {
        }

        public async Task Connect(long hubUserId)
        {
            await ConnectHub(hubUserId);

            hubConnection.On("GoldOrDiamondsChanged", GoldOrDiamondsChangedAsync);

            hubConnection.On("NotificationsChanged", NotificationsChanged);
        }

        private async Task GoldOrDiamondsChangedAsync()
        {
            var headerViewModel = Prism.PrismApplicationBase.Current.Container.Resolve(typeof(HeaderViewModel)) as HeaderViewModel;
            await headerViewModel?.UpdateUserInfo();//update user info
        }

        private void NotificationsChanged()
        {
            MessagingCenter.Send<object>(this, MessagingEvents.SetDivisionChanged);
            MessagingCenter.Send<object>(this, MessagingEvents.SetNotificationBellCount);
            // Subscribers to SetModalNotificantions receive null as the model and must handle it.
            MessagingCenter.Send<object, NotificationBindingModel>(this, MessagingEvents.SetModalNotificantions, null);
        }
    }
}
