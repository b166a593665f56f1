// Stand-in for android.content.pm.PackageManager: the app's own package; features of devices are absent; the device's
// other apps (Android.Runtime.DeviceApps) answer intents.
namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Stand-in only: the apps installed besides this one (none unless a test adds them).</summary>
        public static readonly System.Collections.Generic.List<PackageInfo> InstalledPackages = new System.Collections.Generic.List<PackageInfo>();
        public System.Collections.Generic.IList<PackageInfo> GetInstalledPackages(PackageInfoFlags flags) => new System.Collections.Generic.List<PackageInfo>(InstalledPackages);
        public Intent GetLaunchIntentForPackage(string packageName) => InstalledPackages.Exists(p => p.PackageName == packageName) ? new Intent(Intent.ActionMain).SetComponent(new ComponentName(packageName, packageName)) : null;
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";

        public bool HasSystemFeature(string name) => false;

        /// <summary>The activities of other apps that take the intent: the device's share target and camera.</summary>
        public System.Collections.Generic.IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => Android.Runtime.DeviceApps.Answering(intent);

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { PackageName = packageName, ApplicationInfo = new ApplicationInfo { PackageName = packageName, SourceDir = Android.Runtime.ActivityThread.AppAssembly?.Location } };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; } = "1.0";
        public int VersionCode { get; set; } = 1;
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    [System.Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64, MatchDefaultOnly = 65536 }
}
