// Stand-in for android.content.pm.PackageManager: the app's own package; features of devices are absent.
namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureBluetooth = "android.hardware.bluetooth";
        public const string FeatureBluetoothLe = "android.hardware.bluetooth_le";
        public const string FeatureCamera = "android.hardware.camera";
        public const string FeatureNfc = "android.hardware.nfc";

        public bool HasSystemFeature(string name) => false;

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo { PackageName = packageName };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; } = "1.0";
        public int VersionCode { get; set; } = 1;
    }

    [System.Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64 }
}
