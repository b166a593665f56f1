// Stand-in for android.content.pm.ActivityInfo (the package and class name of an activity).
namespace Android.Content.PM
{
    public class ActivityInfo : Java.Lang.Object
    {
        public string ProcessName { get; set; }

        public string PackageName { get; set; }
        public string Name { get; set; }
    }
}
