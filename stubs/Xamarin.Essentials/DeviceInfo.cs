// Stand-in for Xamarin.Essentials.DeviceInfo: the device is the phone stand-in, and this is its model.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static string Model => "Stand-in phone";
    }
}
