// Stand-in for the Android device's file system as seen by Mono.Data.Sqlite: paths on the device's external storage
// (/storage/sdcard0/…, /sdcard/…, /storage/emulated/0/…) are kept in the Android host's external storage folder
// (Android.OS.Environment.ExternalStorageDirectory); folders on the way are made as the device has them.
using System;
using System.IO;

namespace Mono.Data.Sqlite
{
    internal static class StoragePath
    {
        private static readonly string[] DevicePrefixes = { "/storage/sdcard0/", "/storage/emulated/0/", "/sdcard/" };

        public static string Map(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return path;
            }
            foreach (string prefix in DevicePrefixes)
            {
                if (path.StartsWith(prefix, StringComparison.Ordinal))
                {
                    string root = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                    path = Path.Combine(root, path.Substring(prefix.Length));
                    break;
                }
            }
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            return path;
        }
    }
}
