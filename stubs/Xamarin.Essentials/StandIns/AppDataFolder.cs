// Stand-in, not part of Xamarin.Essentials: the one place that decides where the stand-in phone
// keeps the app's private data (what a phone keeps in the app's data folder).
using System;

namespace Xamarin.Essentials.StandIns
{
    public static class AppDataFolder
    {
        /// <summary>
        /// Set this environment variable to keep the app's data elsewhere (the phone stand-in and
        /// tests point it at a folder of their own).
        /// </summary>
        public const string EnvironmentVariable = "BMT_DATA_DIR";

        /// <summary>
        /// Read on every call, so a change of the variable takes effect at once. The folder is not
        /// created here.
        /// </summary>
        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(EnvironmentVariable);
                if (!string.IsNullOrEmpty(path))
                    return path;

                return System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
                    "Talvoto.BeatMyTeam");
            }
        }
    }
}
