// Stand-in for Android.App.ActivityAttribute: the manifest entry of an activity. Name is the activity's
// Java name, which the manifest's android:name refers to.
using System;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public string Name { get; set; }
    }
}
