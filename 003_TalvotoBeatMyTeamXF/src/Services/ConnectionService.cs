/*
 * Reports device network reachability from Xamarin.Essentials Connectivity and broadcasts each
 * change through MessagingCenter as a NetworkAccessInfoModel under
 * InternetConnectionStatusChanged. Register subscribes and sends the current state; UnRegister
 * unsubscribes.
 */
using Talvoto.BeatMyTeam.XF.Events;
using Talvoto.BeatMyTeam.XF.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Talvoto.BeatMyTeam.XF.Services
{
    public class ConnectionService
    {
        public NetworkAccess CurrentNetworkState
        {
            get { return Connectivity.NetworkAccess; }
        }

        public bool IsInternetConnectionAvailable
        {
            get
            {
                // Only Unknown, None and ConstrainedInternet are rejected, so Local and Internet
                // both count as available.
                if (Connectivity.NetworkAccess != NetworkAccess.Unknown &&
                    Connectivity.NetworkAccess != NetworkAccess.None &&
                    Connectivity.NetworkAccess != NetworkAccess.ConstrainedInternet)
                    return true;

                return false;
            }
        }

        public void Register()
        {
            // Each Register call adds another handler, so calling it twice without UnRegister
            // sends every change twice.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
            // Sends the present state right away so subscribers get a starting value without
            // waiting for a change.
            CheckAndRaiseMessage(Connectivity.NetworkAccess);
        }

        public void UnRegister()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            CheckAndRaiseMessage(e.NetworkAccess);
        }

        private void CheckAndRaiseMessage(NetworkAccess na)
        {
            MessagingCenter.Send<object, NetworkAccessInfoModel>(this, MessagingEvents.InternetConnectionStatusChanged,
                new NetworkAccessInfoModel
                {
                    CurrentNetworkAccessStatus = na
                });
        }
    }
}
