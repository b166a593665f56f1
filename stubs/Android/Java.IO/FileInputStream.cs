// Stand-in for java.io.FileInputStream: reads a file of this machine.
namespace Java.IO
{
    public class FileInputStream : Java.Lang.Object
    {
        public FileInputStream(File file) { Stream = System.IO.File.OpenRead(file.AbsolutePath); }
        public FileInputStream(string path) { Stream = System.IO.File.OpenRead(path); }
        public System.IO.Stream Stream { get; }
        public Java.Nio.Channels.FileChannel Channel => new Java.Nio.Channels.FileChannel(Stream);
        /// <summary>
        /// A zero len gives -1 here, while Java returns 0.
        /// </summary>
        public int Read(byte[] b, int off, int len) { var n = Stream.Read(b, off, len); return n == 0 ? -1 : n; }
        public void Close() => Stream.Dispose();
    }
}
