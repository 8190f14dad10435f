// Stand-in for Firebase Analytics (Firebase.Analytics): each event logged is kept in LoggedEvents and
// raised through EventLogged for the phone stand-in; nothing is sent.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Firebase.Analytics
{
    public class FirebaseAnalytics
    {
        private static readonly FirebaseAnalytics _instance = new FirebaseAnalytics();
        private static readonly List<(string Name, Bundle Parameters)> _logged = new List<(string Name, Bundle Parameters)>();

        private FirebaseAnalytics()
        {
        }

        public static event Action<string, Bundle> EventLogged;

        /// <summary>
        /// The events logged so far, oldest first.
        /// </summary>
        public static IReadOnlyList<(string Name, Bundle Parameters)> LoggedEvents
        {
            get { lock (_logged) return _logged.ToArray(); }
        }

        /// <summary>
        /// The app has one instance, whatever context asks.
        /// </summary>
        public static FirebaseAnalytics GetInstance(Context context)
        {
            return _instance;
        }

        /// <summary>
        /// The parameters may be null.
        /// </summary>
        public void LogEvent(string name, Bundle parameters)
        {
            lock (_logged)
                _logged.Add((name, parameters));

            EventLogged?.Invoke(name, parameters);
        }
    }
}
