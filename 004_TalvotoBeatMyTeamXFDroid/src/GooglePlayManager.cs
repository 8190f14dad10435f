using Android.App;
using Android.Content;
using Android.Net;
using Talvoto.BeatMyTeam.XF.Services;
using Plugin.CurrentActivity;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class GooglePlayManager : IStoreManager
    {
        public void RequestRating()
        {
            RequestRating(Application.Context.PackageName);
        }

        /// <summary>
        /// Unlike the Bazaar manager, nothing is caught here, so a missing Play Store app makes the
        /// exception reach the caller.
        /// </summary>
        public void RequestRating(string url)
        {
            var intent = new Intent(Intent.ActionView);
            intent.SetData(Uri.Parse("market://details?id=" + url));
            intent.SetPackage("com.android.vending");
            ((Context)CrossCurrentActivity.Current.Activity).StartActivity(intent);
        }
    }
}
