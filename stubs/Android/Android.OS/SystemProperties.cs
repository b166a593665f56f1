// Stand-in for android.os.SystemProperties (a hidden Android class, reached by reflection): the device's system
// properties. This host sets none, so every key answers the empty string, as Android does for an unset key.
namespace Android.OS
{
    public static class SystemProperties
    {
        public static string Get(Java.Lang.String key) => "";
    }
}
