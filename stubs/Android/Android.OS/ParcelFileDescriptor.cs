// Stand-in for android.os.ParcelFileDescriptor (a file on this machine).
namespace Android.OS
{
    public sealed class ParcelFileDescriptor : Java.Lang.Object
    {
        public ParcelFileDescriptor(string path) { FileDescriptor = new Java.IO.FileDescriptor(path); }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public void Close() { }
    }
}
