// Stand-in for Android.Content.Intent: an action with the data, target package and string extras it
// is sent with.
using System.Collections.Generic;

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionMain = "android.intent.action.MAIN";

        private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public string Package { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        /// <summary>
        /// Null when the intent has no such extra.
        /// </summary>
        public string GetStringExtra(string name)
        {
            return _extras.TryGetValue(name, out var value) ? value : null;
        }

        public override string ToString()
        {
            // Unlike Android's Intent.toString, which leaves out parts that are not set, this
            // always writes act, dat and pkg, with an empty value for any that is null.
            return $"Intent {{ act={Action} dat={Data} pkg={Package} }}";
        }
    }
}
