// Stand-in for Firebase Cloud Messaging and Firebase Installations (Firebase.Messaging,
// Firebase.Installations): the install's id and push token are made on first use and kept in the
// app's data folder (FirebaseInstallation.json, see Xamarin.Essentials.StandIns.AppDataFolder), so
// they last until the app's data is cleared, as a phone keeps them. No message is received.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xamarin.Essentials.StandIns;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
        private FirebaseMessaging()
        {
        }

        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>
        /// The install's push token (a Java.Lang.String when the task completes).
        /// </summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            return new Android.Gms.Tasks.Task(new Java.Lang.String(Installations.FirebaseInstallations.Read("Token")));
        }
    }
}

namespace Firebase.Installations
{
    public class FirebaseInstallations
    {
        private const string FileName = "FirebaseInstallation.json";
        private static readonly object _gate = new object();

        private FirebaseInstallations()
        {
        }

        public static FirebaseInstallations Instance { get; } = new FirebaseInstallations();

        /// <summary>
        /// The install's id (a Java.Lang.String when the task completes).
        /// </summary>
        public Android.Gms.Tasks.Task GetId()
        {
            return new Android.Gms.Tasks.Task(new Java.Lang.String(Read("Id")));
        }

        /// <summary>
        /// One value of the install's record, which is made the first time one is asked for: an id,
        /// and a token that starts with it.
        /// </summary>
        internal static string Read(string key)
        {
            lock (_gate)
            {
                var path = Path.Combine(AppDataFolder.Path, FileName);
                if (!File.Exists(path))
                {
                    var id = Guid.NewGuid().ToString("N").Substring(0, 22);
                    var record = new Dictionary<string, string> { ["Id"] = id, ["Token"] = id + ":" + Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N") };
                    Directory.CreateDirectory(AppDataFolder.Path);
                    File.WriteAllText(path, JsonConvert.SerializeObject(record, Formatting.Indented));
                }

                return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))[key];
            }
        }
    }
}
