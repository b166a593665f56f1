// Stand-in for android.provider.Settings (intent actions of the system settings screens).
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionNfcSettings = "android.settings.NFC_SETTINGS";
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        /// <summary>The secure system settings. Only android_id is set: like a device, the host makes a random
        /// 64-bit id on first use and keeps it in its storage (system/android_id); other names answer null.</summary>
        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                if (name != AndroidId) return null;
                var file = System.IO.Path.Combine(Android.OS.Environment.StorageRoot, "system", "android_id");
                if (!System.IO.File.Exists(file))
                {
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
                    var bytes = new byte[8];
                    System.Security.Cryptography.RandomNumberGenerator.Fill(bytes);
                    System.IO.File.WriteAllText(file, System.Convert.ToHexString(bytes).ToLowerInvariant());
                }
                return System.IO.File.ReadAllText(file).Trim();
            }
        }
    }
}
