/*
 * Fetches a file over REST or from the local file cache, choosing the strategy by a
 * CachedFileRequestMode. GetDataAsync dispatches on the mode and combines two calls:
 * GetCachedDataAsync only reads file info, and GetLiveDataAsync downloads into memory, writes the
 * cache file on success and records the ETag. Subclasses give the cache path and the actual
 * download, and CachedFileRequestWithArgument adds an endpoint argument that carries the current
 * headers. Modes are compared by reference, so the four named instances select fixed strategies
 * and any instance from CachedIfUpToDate falls through to the timestamp check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;
using Express.Services.Support;
using Express.Services.Tasks;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class CachedFileRequest : RequestBase
    {
        /// <summary>
        /// Relative path used for reading, writing and deleting the cached file.
        /// </summary>
        protected abstract string FileRelativePath { get; }
        protected abstract Task<FileResponse> GetLiveDataCore(IRestClient restClient, Stream targetStream);

        public IFileCache FileCache { get; set; }

        /// <summary>
        /// Exceptions from GetLiveDataAsync propagate for every mode, except the
        /// NoConnectivityDataException caught in the CachedIfNotModified branch.
        /// </summary>
        public async Task<Response<StorageFileInfo>> GetDataAsync(CachedFileRequestMode mode)
        {
            if (mode == CachedFileRequestMode.Live)
            {
                return await GetLiveDataAsync();
            }

            if (mode == CachedFileRequestMode.CachedOnly)
            {
                return await GetCachedDataAsync();
            }

            if(mode == CachedFileRequestMode.CachedIfExists)
            {
                var response = await GetCachedDataAsync();
                // A cached response always has Succeed true, so a missing file is detected by a
                // null Value.
                if(response.Value == null)
                {
                    response = await GetLiveDataAsync();
                }

                return response;
            }

            if (mode == CachedFileRequestMode.CachedIfNotModified)
            {
                var cachedResponse = await GetCachedDataAsync();

                // An empty ETag passes this check but is filtered below, so only a non-empty one
                // adds the If-None-Match header.
                if (cachedResponse.Value?.Etag != null)
                {
                    if (Headers == null)
                    {
                        Headers = new Dictionary<string, string>();
                    }

                    if (!string.IsNullOrEmpty(cachedResponse.Value.Etag))
                    {
                        Headers["If-None-Match"] = cachedResponse.Value.Etag;
                    }
                }

                try
                {
                    var liveResponse = await GetLiveDataAsync();

                    if (liveResponse.Succeed)
                    {
                        return liveResponse;
                    }

                    // A failed live response falls back to the cached file and carries the live
                    // error; Value may still be null if nothing was cached.
                    cachedResponse.Error = liveResponse.Error;
                    return cachedResponse;
                }
                catch (NoConnectivityDataException e)
                {
                    Logger.Error($"Failed GetLiveDataAsync {e?.ToString()}");
                    return cachedResponse;
                }
            }

            // Reached only for modes built by CachedIfUpToDate. Example: a cached file stamped
            // 09:00 local time with LastModifiedDate 10:00 is older, so live data is fetched; if
            // it is stamped 11:00, the cached file is returned.
            var resultResponse = await GetCachedDataAsync();
            
            if (resultResponse.Value == null || resultResponse.Value.UtcTimestamp.ToLocalTime() < mode.LastModifiedDate)
            {
                resultResponse = await GetLiveDataAsync();
            }

            return resultResponse;
        }

        protected async Task<Response<StorageFileInfo>> GetLiveDataAsync()
        {
            // Without connectivity no client is created and the method throws
            // NoConnectivityDataException.
            if (ConnectivityService.IsConnected)
            {
                try
                {
                    using (var restClient = RestClientFactory.CreateRestClient(BaseUrl, CancellationToken))
                    {
                        // The download goes to memory first; the cache file is written only
                        // after the request succeeds.
                        using (var downloadStream = new MemoryStream())
                        {
                            Logger.Information("Getting live data with REST client.");

                            PopulateHeaders();
                            var response = await GetLiveDataCore(restClient, downloadStream);

                            Logger.Information("Live data retrieved.");
                            var result = new Response<StorageFileInfo>
                            {
                                Succeed = response.Succeed,
                                Type = response.Type,
                                Error = response.Error
                            };

                            // On failure the existing cache file is left as it was and Value stays
                            // null.
                            if (response.Succeed)
                            {
                                using (var cacheFileStream = await FileCache.OpenWriteAsync(FileRelativePath))
                                {
                                    // The download left the position at the end, so the stream
                                    // must be rewound or nothing would be copied.
                                    downloadStream.Position = 0;
                                    await downloadStream.CopyToAsync(cacheFileStream);
                                }

                                var file = await FileCache.GetInfoAsync(FileRelativePath);

                                if (file != null)
                                {
                                    // do not wait for the save etag.
                                    FileCache.SaveFileEtagAsync(response.Etag, file);
                                }

                                result.Value = file;
                            }

                            return result;
                        }
                    }
                }
                catch (RestSecurityException e)
                {
                    Logger.Warning("Retrieving live data failed. Access denied. Error: {0}", e);
                    // An access-denied response removes any cached copy before the error is
                    // rethrown as SecurityDataException.
                    await FileCache.DeleteFileAsync(FileRelativePath);
                    throw new SecurityDataException(e);
                }
                catch (RestException e)
                {
                    Logger.Warning("Retrieving live data failed. Error: {0}", e);
                    throw new ServerDataException(e);
                }
            }

            Logger.Warning("No network connectivity, cannot get live data.");
            throw new NoConnectivityDataException();
        }

        protected async Task<Response<StorageFileInfo>> GetCachedDataAsync()
        {
            var file = await FileCache.GetInfoAsync(FileRelativePath);
            // Succeed is true even when no file exists, and Value holds whatever GetInfoAsync
            // returned.
            return new Response<StorageFileInfo> { Value = file, Succeed = true, Type = ResponseType.Cached };
        }
    }



    public abstract class CachedFileRequestWithArgument<TArgument> : CachedFileRequest
        where TArgument : IEndpointDefinition
    {
        private TArgument _argument;

        protected CachedFileRequestWithArgument(TArgument argument)
        {
            _argument = argument;
        }

        /// <summary>
        /// Each read copies the request's current Headers onto the argument, so headers set after
        /// construction, such as If-None-Match from GetDataAsync, reach the argument.
        /// </summary>
        protected TArgument Argument
        {
            get
            {
                _argument.Headers = Headers;
                return _argument;
            }
        }
    }

    public class CachedFileRequestMode
    {
        /// <summary>
        /// The private constructor limits instances to the named fields and CachedIfUpToDate.
        /// </summary>
        private CachedFileRequestMode()
        {
        }

        /// <summary>
        /// Each call returns a new instance. It never matches a named mode, so it selects the
        /// timestamp comparison in GetDataAsync.
        /// </summary>
        public static CachedFileRequestMode CachedIfUpToDate(DateTime lastModifedDate)
        {
            return new CachedFileRequestMode { LastModifiedDate = lastModifedDate };
        }

        /// <summary>
        /// Left at default(DateTime) for the named modes and only read for CachedIfUpToDate
        /// instances.
        /// </summary>
        public DateTime LastModifiedDate { get; private set; }

        /// <summary>
        /// Get live data or throw an exception if not avaiable.
        /// </summary>
        public static readonly CachedFileRequestMode Live = new CachedFileRequestMode();

        /// <summary>
        /// Get only cached data or return an empty response if not avaiable.
        /// </summary>
        public static readonly CachedFileRequestMode CachedOnly = new CachedFileRequestMode();

        /// <summary>
        /// Get cached data or, if not available, get live data.
        /// </summary>
        public static readonly CachedFileRequestMode CachedIfExists = new CachedFileRequestMode();

        /// <summary>
        /// Get live data if cached data is older then live data, otherwise get cached data
        /// </summary>
        public static readonly CachedFileRequestMode CachedIfNotModified = new CachedFileRequestMode();
    }
}
