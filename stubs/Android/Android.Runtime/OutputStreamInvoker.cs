// Stand-in for Xamarin's Android.Runtime.OutputStreamInvoker: a .NET stream over a Java output stream.
using System.IO;

namespace Android.Runtime
{
    public class OutputStreamInvoker : Stream
    {
        readonly Java.IO.FileOutputStream target;
        public OutputStreamInvoker(Java.IO.FileOutputStream stream) { target = stream; }
        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => true;
        /// <summary>
        /// Length and the Position getter read the wrapped stream here, while Xamarin's
        /// OutputStreamInvoker throws NotSupportedException for both.
        /// </summary>
        public override long Length => target.Stream.Length;
        public override long Position { get => target.Stream.Position; set => throw new System.NotSupportedException(); }
        public override void Flush() => target.Flush();
        public override int Read(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
        public override void SetLength(long value) => throw new System.NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => target.Write(buffer, offset, count);
        protected override void Dispose(bool disposing) { if (disposing) target.Close(); base.Dispose(disposing); }
    }
}
