// Stand-in for android.content.res.AssetManager: the app's Assets/ folder copied beside it.
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        readonly Assembly assembly;
        public AssetManager(Assembly assembly) { this.assembly = assembly; }

        public Stream Open(string fileName)
        {
            var f = ResourceTable.FindAsset(fileName, assembly);
            if (f == null || !File.Exists(f)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(f);
        }

        /// <summary>
        /// The access mode is ignored; the file is opened the same way for every mode.
        /// </summary>
        public Stream Open(string fileName, Access accessMode) => Open(fileName);

        public string[] List(string path)
        {
            var d = ResourceTable.FindAsset(path ?? "", assembly);
            return d != null && Directory.Exists(d) ? Directory.GetFileSystemEntries(d).Select(Path.GetFileName).OrderBy(x => x).ToArray() : new string[0];
        }
    }

    public enum Access { Unknown = 0, Random = 1, Streaming = 2, Buffer = 3 }
}
