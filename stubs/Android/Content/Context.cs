// Stand-in for Android.Content.Context: every context of the app shares the app's package name, its
// bundled assets and the phone's activity starter (see Android.App.Application).
using Android.App;
using Android.Content.Res;

namespace Android.Content
{
    public class Context
    {
        public virtual string PackageName => Application.Context.PackageName;

        public virtual AssetManager Assets => Application.Context.Assets;

        public virtual void StartActivity(Intent intent)
        {
            Application.Context.StartActivity(intent);
        }
    }
}
