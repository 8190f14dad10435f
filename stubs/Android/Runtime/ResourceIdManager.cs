// Stand-in for Android.Runtime.ResourceIdManager: the generated resource ids are used as they are,
// so there is nothing to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
