// Stand-in for android.content.pm.ApplicationInfo: the package name and where the app's code lives.
namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string SourceDir { get; set; }
    }
}
