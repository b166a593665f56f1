/*
 * Abstracts file deletion, existence checks and opening read or write streams by path.
 */
using System.IO;

namespace Torlalor.Mobile.Model
{
    public interface IFileSupport
    {
        void Delete(string path);

        bool FileExists(string path);

        Stream OpenRead(string path);

        Stream OpenWrite(string path);
    }
}
