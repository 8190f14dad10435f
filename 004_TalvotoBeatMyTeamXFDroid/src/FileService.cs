/*
 * Reports whether a named file exists in the app's bundled assets by trying to open it through the
 * current activity; it is registered as a Xamarin.Forms dependency.
 */
using Talvoto.BeatMyTeam.XF.Interfaces;
using Plugin.CurrentActivity;
using System;

[assembly: Xamarin.Forms.Dependency(typeof(Talvoto.BeatMyTeam.XF.Droid.FileService))]
namespace Talvoto.BeatMyTeam.XF.Droid
{
    public class FileService : IFileService
    {
        public bool IsFileExists(string fileName)
        {
            try
            {
                using (var s = CrossCurrentActivity.Current.Activity.Assets.Open(fileName))
                    return true;
            }
            catch (Exception)
            {
                // Any exception from opening, not only a missing asset, yields false.
                return false;
            }
        }
    }
}
