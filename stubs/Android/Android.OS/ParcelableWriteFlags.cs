// Stand-in for the android.os.Parcelable write flags.
namespace Android.OS
{
    [System.Flags]
    public enum ParcelableWriteFlags { None = 0, ReturnValue = 1 }
}
