/*
 * Describes a stored file by its UTC timestamp, full path, size and optional content type, all
 * fixed at construction. Etag is the one settable property, and FileCache fills it from its
 * key-value store.
 */
using System;
namespace Express.Services.Support
{
    public class StorageFileInfo
    {
        public StorageFileInfo(DateTime utcTimestamp, string fullPath, long size, string contentType = null)
        {
            UtcTimestamp = utcTimestamp;
            FullPath = fullPath;
            Size = size;
            ContentType = contentType;
        }

        public DateTime UtcTimestamp { get; }
        public string FullPath { get; }
        public string ContentType { get; }
        public long Size { get; }

        public string Etag { get; set; }
    }
}
