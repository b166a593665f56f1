// Stand-in for java.io.FileDescriptor (names a file on this machine).
namespace Java.IO
{
    public sealed class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(string path) { Path = path; }
        public string Path { get; }
    }
}
