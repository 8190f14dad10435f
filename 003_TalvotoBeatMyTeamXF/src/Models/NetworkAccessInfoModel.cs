/*
 * Holds the current network access state as reported by Xamarin.Essentials.
 */
using Xamarin.Essentials;

namespace Talvoto.BeatMyTeam.XF.Models
{
    public class NetworkAccessInfoModel
    {
        public NetworkAccess CurrentNetworkAccessStatus { get; set; }
    }
}
