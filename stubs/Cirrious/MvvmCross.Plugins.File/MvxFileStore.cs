// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.File.MvxFileStore (the Droid one roots relative paths at Context.FilesDir):
// real files; relative paths are taken under the given root folder, absolute paths as they are.
using System;
using System.IO;

namespace Cirrious.MvvmCross.Plugins.File
{
    public class MvxFileStore : IMvxFileStore
    {
        private readonly string _rootFolder;

        public MvxFileStore(string rootFolder)
        {
            _rootFolder = rootFolder;
        }

        private string FullPath(string path)
        {
            return Path.Combine(_rootFolder, path);
        }

        public string PathCombine(string items0, string items1)
        {
            return Path.Combine(items0, items1);
        }

        public void EnsureFolderExists(string folderPath)
        {
            Directory.CreateDirectory(FullPath(folderPath));
        }

        public bool Exists(string path)
        {
            return System.IO.File.Exists(FullPath(path));
        }

        public bool TryReadTextFile(string path, out string contents)
        {
            var fullPath = FullPath(path);
            if (!System.IO.File.Exists(fullPath))
            {
                contents = null;
                return false;
            }
            contents = System.IO.File.ReadAllText(fullPath);
            return true;
        }

        public bool TryReadBinaryFile(string path, Func<Stream, bool> readMethod)
        {
            var fullPath = FullPath(path);
            if (!System.IO.File.Exists(fullPath))
                return false;
            using (var stream = System.IO.File.OpenRead(fullPath))
                return readMethod(stream);
        }

        public void WriteFile(string path, string contents)
        {
            var fullPath = FullPath(path);
            var folder = Path.GetDirectoryName(fullPath);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(fullPath, contents);
        }

        public Stream OpenRead(string path)
        {
            return System.IO.File.OpenRead(FullPath(path));
        }
    }
}
