// Stand-in for java.nio.channels.FileChannel over a file stream: size, copy between channels, close.
namespace Java.Nio.Channels
{
    /// <summary>
    /// Channel over a stream; TransferFrom copies from the source's start, unlike Java, which reads
    /// from the source channel's current position.
    /// </summary>
    public class FileChannel : Java.Lang.Object
    {
        readonly System.IO.Stream stream;
        public FileChannel(System.IO.Stream stream) { this.stream = stream; }
        public long Size() => stream.Length;
        public long TransferFrom(FileChannel src, long position, long count)
        {
            src.stream.Position = 0;
            stream.Position = position;
            var buffer = new byte[81920];
            long copied = 0;
            int n;
            while (copied < count && (n = src.stream.Read(buffer, 0, (int)System.Math.Min(buffer.Length, count - copied))) > 0)
            {
                stream.Write(buffer, 0, n);
                copied += n;
            }
            stream.Flush();
            return copied;
        }
        public void Close() => stream.Dispose();
    }
}
