/*
 * Stores, reads and expires files under the cache folder named by the current configuration. Every
 * path argument is relative to that folder and is combined with it on each call, so a
 * configuration change moves later calls to the new root. File work runs on the thread pool
 * through Task.Run. ETags live in the key-value store rather than in the files, keyed by full file
 * path: SaveFileEtagAsync writes them and GetInfoAsync copies them onto the info it returns.
 */
using System.Threading.Tasks;
using System.IO;
using Express.Interfaces;
using System;
using Express.Core.Services.Persistence;

namespace Express.Services.Support.Impl
{
    public class FileCache : IFileCache
    {
        private readonly IConfigurationService _configurationService;
        private readonly IKeyValueStoreService _keyValueStorageService;

        public FileCache(IConfigurationService configurationService, IKeyValueStoreService keyValueStoreService)
        {
            _configurationService = configurationService;
			_keyValueStorageService = keyValueStoreService;
        }

        public async Task<Stream> OpenReadAsync(string path)
        {
            return await Task.Run(() =>
            {
                var filePath = Path.Combine(_configurationService.GetCurrentConfiguration().CachePath, path);

                // A missing file raises InvalidOperationException instead of the
                // FileNotFoundException that File.OpenRead would throw. The caller owns the
                // returned stream and must dispose it.
                if (!File.Exists(filePath))
                {
                    throw new InvalidOperationException($"File '{filePath}' does not exist");
                }

                return File.OpenRead(filePath);
            });
        }

        public async Task<Stream> OpenWriteAsync(string path)
        {
            return await Task.Run(() =>
            {
                var filePath = Path.Combine(_configurationService.GetCurrentConfiguration().CachePath, path);
                var fileName = Path.GetFileName(filePath);
                var directoryPath = Path.GetDirectoryName(filePath);

                // CreateDirectory builds every missing level, so a path such as "images/2/a.png"
                // works on an empty cache.
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                // Create truncates an existing file. Writing a shorter file over a longer one leaves
                // no old tail in place.
                return File.Open(filePath, FileMode.Create);
            });
        }

        public async Task DeleteFileAsync(string path)
        {
            await Task.Run(() =>
            {
                var filePath = Path.Combine(_configurationService.GetCurrentConfiguration().CachePath, path);
                // Deleting a file that is not there does nothing and raises no error.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            });
        }

        public async Task ClearFileCache()
        {
            await Task.Run(() =>
            {
                var folderPath = _configurationService.GetCurrentConfiguration().CachePath;
                if (Directory.Exists(folderPath))
                {
                    // The recursive delete also removes the cache root itself, and OpenWriteAsync
                    // recreates folders as they are needed.
                    Directory.Delete(folderPath, true);
                }
            });
        }

        public async Task ClearFileCacheOlderThan(DateTime dateTime)
        {
            var folderPath = _configurationService.GetCurrentConfiguration().CachePath;

            if (Directory.Exists(folderPath))
            {
                await ClearFolderAndSubfoldersOlderThan(folderPath, dateTime);
            }
        }

        /// <summary>
        /// Walks the tree depth-first: old files in this folder are deleted, then each subfolder is
        /// processed the same way. Folders are kept even when they are left empty.
        /// </summary>
        private async Task ClearFolderAndSubfoldersOlderThan(string folder, DateTime dateTime)
        {
            var filePaths = Directory.GetFiles(folder);

            foreach (var filePath in filePaths)
            {
                // The file's age comes from the configuration's file info, and dateTime must be in
                // UTC because it is compared with UtcTimestamp directly. A file stamped 09:00 is
                // removed when dateTime is 10:00 and kept when it is 08:00.
                if ((await _configurationService.GetCurrentConfiguration().GetStorageFileInfoAsync(filePath)).UtcTimestamp < dateTime)
                {
                    File.Delete(filePath);
                }

            }
            var folderPaths = Directory.GetDirectories(folder);
            foreach (var fld in folderPaths)
            {
                await ClearFolderAndSubfoldersOlderThan(fld, dateTime);
            }
        }

        public async Task<StorageFileInfo> GetInfoAsync(string path)
        {
			var cachePath = _configurationService.GetCurrentConfiguration().CachePath;
            var filePath = Path.Combine(cachePath, path);
            var info = await _configurationService.GetCurrentConfiguration().GetStorageFileInfoAsync(filePath);

            if (info != null)
            {
                // The lookup key is the combined full path, and SaveFileEtagAsync stores under
                // fileInfo.FullPath, so the two must agree for an ETag to round-trip.
                _keyValueStorageService.TryGetValueForKey(filePath, out string etag);
                info.Etag = etag;
            }
			return info;
        }

        public void SaveFileEtagAsync(string etag, StorageFileInfo fileInfo)
        {
            // Runs synchronously and overwrites any ETag already stored for the same path.
            _keyValueStorageService.SetValueForKey(fileInfo.FullPath, etag);
        }
	}
}
