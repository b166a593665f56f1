// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Plugins.File.IMvxFileStore.
using System;
using System.IO;

namespace Cirrious.MvvmCross.Plugins.File
{
    /// <summary>
    /// Declares only some of MvvmCross's IMvxFileStore members.
    /// </summary>
    public interface IMvxFileStore
    {
        string PathCombine(string items0, string items1);
        void EnsureFolderExists(string folderPath);
        bool Exists(string path);
        bool TryReadTextFile(string path, out string contents);
        bool TryReadBinaryFile(string path, Func<Stream, bool> readMethod);
        void WriteFile(string path, string contents);
        Stream OpenRead(string path);
    }
}
