// Stand-in for android.os.Environment: storage is a folder on this machine (env ANDROID_STORAGE_ROOT, else <temp>/android-storage).
using System.IO;

namespace Android.OS
{
    public static class Environment
    {
        public static readonly string DirectoryDownloads = "Download";
        public static readonly string DirectoryDocuments = "Documents";
        public static readonly string DirectoryPictures = "Pictures";

        static string root;
        /// <summary>The folder that stands for the device's storage (settable by the host/tests).</summary>
        public static string StorageRoot
        {
            get => root ??= System.Environment.GetEnvironmentVariable("ANDROID_STORAGE_ROOT") ?? Path.Combine(Path.GetTempPath(), "android-storage");
            set => root = value;
        }

        static Java.IO.File Dir(params string[] parts)
        {
            var p = Path.Combine(StorageRoot, Path.Combine(parts));
            Directory.CreateDirectory(p);
            return new Java.IO.File(p);
        }

        public static Java.IO.File ExternalStorageDirectory => Dir("sdcard");
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Dir("sdcard", type);
    }
}
