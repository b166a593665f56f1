/*
 * Opens cached files by path for async reading or writing, deletes them and reads their info. It
 * also records an ETag against a file's info. The whole cache can be cleared, or only the files
 * older than a given time.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Express.Services.Support
{
    public interface IFileCache
    {
        Task<Stream> OpenReadAsync(string path);
        Task<Stream> OpenWriteAsync(string path);
        Task DeleteFileAsync(string path);
        Task<StorageFileInfo> GetInfoAsync(string path);
        void SaveFileEtagAsync(string etag, StorageFileInfo fileInfo);
        Task ClearFileCache();
        Task ClearFileCacheOlderThan(DateTime dateTime);
    }
}
