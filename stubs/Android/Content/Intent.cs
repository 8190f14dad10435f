// Stand-in for Android.Content.Intent: an action with the data and target package it is sent to.
namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionEdit = "android.intent.action.EDIT";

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

        public override string ToString()
        {
            return $"Intent {{ act={Action} dat={Data} pkg={Package} }}";
        }
    }
}
