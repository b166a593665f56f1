// Stand-in for android.telephony.TelephonyManager (no member is used; the namespace is named in usings).
namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        /// <summary>The device's mobile network (a test may set it); none is known by default.</summary>
        public NetworkType NetworkType { get; set; } = NetworkType.Unknown;
        public static TelephonyManager FromContext(Android.Content.Context context) => context.GetSystemService(Android.Content.Context.TelephonyService) as TelephonyManager ?? new TelephonyManager();

    }
}
