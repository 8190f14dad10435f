using System;
using System.IO;
using Talvoto.BeatMyTeam.PhoneStandIn;

namespace Talvoto.BeatMyTeam.Tests
{
    /// <summary>
    /// The app as a phone starts it (the phone stand-in launches 004's MainActivity, which puts
    /// Xamarin.Forms' platform in place), with its data in a fresh folder; it is quit at the end.
    /// Xamarin.Forms' statics are process-wide, so one such app runs at a time.
    /// </summary>
    public sealed class PhoneFixture : IDisposable
    {
        public PhoneFixture()
        {
            UseFreshDataFolder();
            Phone = new Phone();
            Phone.Start();
        }

        public Phone Phone { get; }

        public void Dispose() => Phone.Quit();

        /// <summary>Points the app's data folder (BMT_DATA_DIR) at a new empty folder.</summary>
        public static void UseFreshDataFolder()
        {
            Environment.SetEnvironmentVariable("BMT_DATA_DIR", Path.Combine(Path.GetTempPath(), "bmt-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
