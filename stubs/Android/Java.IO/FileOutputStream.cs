// Stand-in for java.io.FileOutputStream (a .NET file stream underneath).
namespace Java.IO
{
    public class FileOutputStream : Java.Lang.Object
    {
        /// <summary>
        /// Creates the file at fd.Path anew, while Java writes to the already open descriptor.
        /// </summary>
        public FileOutputStream(FileDescriptor fd) { Stream = System.IO.File.Create(fd.Path); }
        public FileOutputStream(string path) { Stream = System.IO.File.Create(path); }
        public FileOutputStream(File file) { Stream = System.IO.File.Create(file.AbsolutePath); }
        public System.IO.Stream Stream { get; }
        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(Stream);
        public void Write(byte[] b, int off, int len) => Stream.Write(b, off, len);
        public void Flush() => Stream.Flush();
        public void Close() => Stream.Dispose();
    }
}
