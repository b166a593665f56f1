using System.IO;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// File access on the device.
    /// </summary>
    internal class FileSupport : IFileSupport
    {
        public void Delete(string path)
        {
            File.Delete(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public Stream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public Stream OpenWrite(string path)
        {
            return File.Create(path);
        }
    }
}
