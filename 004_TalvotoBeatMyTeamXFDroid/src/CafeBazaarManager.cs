/*
 * Opens a store details page for a package with an intent sent to the com.farsitel.bazaar package
 * and started from the current activity; the parameterless overload passes this app's own package
 * name. Any exception while building or starting the intent is reported to telemetry and not
 * rethrown.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Talvoto.BeatMyTeam.XF.Services;
using Plugin.CurrentActivity;
using Prism;
using Prism.Ioc;
using System;

namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class CafeBazaarManager : IStoreManager
    {
        public void RequestRating()
        {
            RequestRating(Application.Context.PackageName);
        }

        public void RequestRating(string url)
        {
            try
            {
                var intent = new Intent(Intent.ActionEdit);
                // The url argument is used as the package id in the query string.
                intent.SetData(Android.Net.Uri.Parse("bazaar://details?id=" + url));
                //set package name to bazaar for forcing intent to open bazaar
                intent.SetPackage("com.farsitel.bazaar");
                ((Context)CrossCurrentActivity.Current.Activity).StartActivity(intent);
            }
            catch (Exception ex)
            {
                // The telemetry service is resolved on demand from the running Prism application's
                // container.
                var telemetryService = PrismApplicationBase.Current.Container.Resolve(typeof(ITelemetryService)) as ITelemetryService;
                telemetryService.TrackException(ex);
            }
        }
    }
}
