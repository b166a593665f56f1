// Stand-in for android.provider.Settings (intent actions of the system settings screens).
namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionNfcSettings = "android.settings.NFC_SETTINGS";
        public const string ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS";
        public const string ActionBluetoothSettings = "android.settings.BLUETOOTH_SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
        public const string ActionWifiSettings = "android.settings.WIFI_SETTINGS";
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

        /// <summary>The secure system settings: this host has none set (GetString answers null).</summary>
        public static class Secure
        {
            public const string AndroidId = "android_id";
            public static string GetString(Android.Content.ContentResolver resolver, string name) => null;
        }
    }
}
