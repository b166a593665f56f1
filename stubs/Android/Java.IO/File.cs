// Stand-in for java.io.File (a path on this machine).
using System.IO;
using System.Linq;

namespace Java.IO
{
    public class File : Java.Lang.Object, ISerializable
    {
        public bool Readable { get; private set; } = true;
        /// <summary>
        /// Only records the flag: file permissions stay as they are and CanRead ignores it.
        /// </summary>
        public bool SetReadable(bool readable, bool ownerOnly) { Readable = readable; return Exists(); }
        public static readonly string Separator = "/";
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); Path = path; }
        public File(string parent, string child) : this(System.IO.Path.Combine(parent, child)) { }
        public File(File parent, string child) : this(System.IO.Path.Combine(parent.AbsolutePath, child)) { }

        public string AbsolutePath { get; }
        public string Path { get; }
        public string Name => System.IO.Path.GetFileName(AbsolutePath.TrimEnd('/'));
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public bool IsDirectory => Directory.Exists(AbsolutePath);
        public bool IsFile => System.IO.File.Exists(AbsolutePath);
        public bool CanRead() => Exists();
        /// <summary>
        /// Always true, even for a missing path; the real method reports false then.
        /// </summary>
        public bool CanWrite() => true;
        public bool IsHidden => Name.StartsWith(".");

        public bool Exists() => IsFile || IsDirectory;
        public bool Mkdirs() { if (Exists()) return false; Directory.CreateDirectory(AbsolutePath); return true; }
        public bool Delete()
        {
            if (IsFile) { System.IO.File.Delete(AbsolutePath); return true; }
            if (IsDirectory && !Directory.EnumerateFileSystemEntries(AbsolutePath).Any()) { Directory.Delete(AbsolutePath); return true; }
            return false;
        }
        public long Length() => IsFile ? new FileInfo(AbsolutePath).Length : 0;
        public string[] List() => IsDirectory ? Directory.GetFileSystemEntries(AbsolutePath).OrderBy(x => x).Select(System.IO.Path.GetFileName).ToArray() : null;
        public override string ToString() => Path;
        public override bool Equals(object obj) => obj is File f && f.AbsolutePath == AbsolutePath;
        public override int GetHashCode() => AbsolutePath.GetHashCode();
    }
}
