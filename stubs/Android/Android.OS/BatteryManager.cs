// Stand-in for android.os.BatteryManager: the extras of the battery broadcast.
namespace Android.OS
{
    public class BatteryManager : Java.Lang.Object
    {
        public const string ExtraLevel = "level";
        public const string ExtraScale = "scale";
    }
}
