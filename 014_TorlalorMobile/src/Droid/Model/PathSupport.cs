using System;
using System.IO;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// Paths on the device: documents and private files live in the app's personal folder.
    /// </summary>
    internal class PathSupport : IPathSupport
    {
        public string Combine(params string[] paths)
        {
            return Path.Combine(paths);
        }

        public string GetDocumentsPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public string GetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public string GetPrivatePath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public string GetTempFileName()
        {
            return Path.GetTempFileName();
        }

        public string GetTempPath()
        {
            return Path.GetTempPath();
        }
    }
}
