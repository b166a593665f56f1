// Stand-in for the android.os.ParcelFileDescriptor open modes.
namespace Android.OS
{
    [System.Flags]
    public enum ParcelFileMode { ReadOnly = 268435456, WriteOnly = 536870912, ReadWrite = 805306368 }
}
