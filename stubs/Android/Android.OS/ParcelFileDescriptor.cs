// Stand-in for android.os.ParcelFileDescriptor (a file on this machine).
namespace Android.OS
{
    public sealed class ParcelFileDescriptor : Java.Lang.Object
    {
        /// <summary>
        /// The mode is ignored, so a missing file throws even with Android's create mode.
        /// </summary>
        public static ParcelFileDescriptor Open(Java.IO.File file, ParcelFileMode mode)
        {
            if (!file.Exists()) throw new Java.IO.FileNotFoundException(file.AbsolutePath);
            return new ParcelFileDescriptor(file.AbsolutePath);
        }

        public ParcelFileDescriptor(string path) { FileDescriptor = new Java.IO.FileDescriptor(path); }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public void Close() { }
    }
}
