// Stand-in for android.nfc.NfcAdapter: there is no NFC hardware unless a test installs one (NfcAdapter.Installed);
// a tag that the test touches to the phone goes, as Android does, to the activity that enabled foreground dispatch.
using Android.App;
using Android.Content;
using Android.Runtime;

namespace Android.Nfc
{
    public sealed class NfcAdapter : Java.Lang.Object
    {
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";
        public const string ExtraId = "android.nfc.extra.ID";

        Activity foreground;

        /// <summary>A device's NFC hardware (stand-in: made by a test).</summary>
        public NfcAdapter(bool enabled) { IsEnabled = enabled; }

        /// <summary>The NFC hardware of this device: null = the device has none (the default).</summary>
        public static NfcAdapter Installed { get; set; }

        public static NfcAdapter GetDefaultAdapter(Context context) => Installed;

        public bool IsEnabled { get; set; }

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists) => foreground = activity;
        public void DisableForegroundDispatch(Activity activity) { if (foreground == activity) foreground = null; }

        /// <summary>A tag comes near the phone: delivered to the foreground-dispatch activity (returns false when none takes it).</summary>
        public bool Touch(Tag tag)
        {
            if (!IsEnabled || foreground == null || foreground.IsFinishing) return false;
            var intent = new Intent(ActionTagDiscovered);
            intent.PutExtra(ExtraTag, tag);
            intent.PutExtra(ExtraId, tag.GetId());
            var target = foreground;
            ActivityThread.RunOnUi(() => target.DeliverNewIntent(intent));
            return true;
        }
    }
}
