// Stand-in for Xamarin.Essentials.DeviceInfo: the apps here run on the Android host stand-in, a phone.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        public static DeviceIdiom Idiom => DeviceIdiom.Phone;
    }
}
