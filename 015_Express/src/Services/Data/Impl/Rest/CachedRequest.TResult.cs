/*
 * Serves a typed REST result either live or from a local database cache, choosing by
 * CachedRequestMode. GetDataAsync sends each call to ProccessAuto, ProccessLive or the cache-first
 * branch. Every live fetch goes through the sealed ExecuteRequestAsync, which on success writes
 * the value with UpdateCacheCore and records an expiry for CachedRequestKey in
 * ICacheValidationService. Cache reads go through GetCachedDataAsync, which maps any exception to
 * an Error with GetError and marks the response as cached. Subclasses supply the cache read, the
 * cache write and the lifetime in minutes.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class CachedRequest<TResult> : Request<TResult>
    {
        private readonly ICacheValidationService _cacheValidationService;

        /// <summary>
        /// Key under which cache validity is tracked and running tasks are matched. By default it
        /// is the concrete type name, so every instance of one request type shares a single cache
        /// entry.
        /// </summary>
        public virtual string CachedRequestKey => GetType().Name;

        protected abstract Task<TResult> GetCachedDataCore(IDatabaseContext databaseContext);

        protected abstract Task UpdateCacheCore(TResult data, IDatabaseContext databaseContext);

        protected abstract Task HandleRequestCore(TResult result);

        /// <summary>
        /// Lifetime added to the current UTC time when the cache entry is refreshed. With the
        /// default of 60, data cached now is treated as valid for one hour.
        /// </summary>
        protected virtual int CacheExpirationIntervalInMinutes => 60;

        public CachedRequest(
            ICacheValidationService cacheValidationService)
        {
            _cacheValidationService = cacheValidationService;
        }

        public virtual async Task<Response<TResult>> GetDataAsync(CachedRequestMode mode)
        {
            // Live and BackendCached both take the live path with no cache fallback. A mode value
            // outside the listed cases throws ArgumentException.
            switch (mode)
            {
                case CachedRequestMode.Auto:
                    return await ProccessAuto();
                case CachedRequestMode.Live:
                case CachedRequestMode.BackendCached:
                    return await ProccessLive();

                case CachedRequestMode.Cached:
                    // If the validation service reports the entry as not valid, the call goes down
                    // the Auto path, which tries live data first.
                    if (!_cacheValidationService.CheckIfValid(CachedRequestKey, 0))
                        return await ProccessAuto();

                    var result = await GetCachedDataAsync();

                    // A null value means the cache held nothing usable or the read threw, so live
                    // data is fetched instead. When a value is found it is reported as a success,
                    // overriding the failure flag and the Error that GetCachedDataAsync always
                    // sets.
                    if (result.Value == null)
                    {
                        Logger.Information("Cached data cannot be retrieved. Trying to get live data.");
                        result = await ProccessLive();
                    }
                    else
                    {
                        result.Succeed = true;
                        result.Error = null;
                    }

                    return result;

                default:
                    throw new ArgumentException();
            }
        }

        /// <summary>
        /// Tries live data once. The connectivity, forbidden and server exception types become a
        /// failed Live response carrying the mapped Error; any other exception propagates.
        /// </summary>
        private async Task<Response<TResult>> ProccessLive()
        {
            var response = new Response<TResult>
            {
                Type = ResponseType.Live,
                Succeed = false
            };
            try
            {
                return await ExecuteRequestAsync();
            }
            catch (Exception ex) when (ex is NoConnectivityDataException || ex is LiveRequestsForbiddenException || ex is ServerDataException)
            {
                response.Error = GetError(ex);
                return response;
            }
        }

        /// <summary>
        /// Live first, cache as fallback. Connection, forbidden or server exceptions are passed to
        /// GetCachedDataAsync, so the cached response keeps that Error.
        /// </summary>
        private async Task<Response<TResult>> ProccessAuto()
        {
            Response<TResult> response;
            try
            {
                response = await ExecuteRequestAsync();
            }
            catch (Exception ex) when (ex is NoConnectivityDataException || ex is LiveRequestsForbiddenException || ex is ServerDataException)
            {
                return await GetCachedDataAsync(ex);
            }

            // A null response, or one that is not explicitly failed, is returned as is; only
            // Succeed == false continues below.
            if (response?.Succeed != false)
                return response;

            // A server Forbidden code is returned unchanged rather than replaced by cached data.
            // Any other failure falls back to the cache, with an empty Error message unless the
            // cache read itself throws.
            if (response.Error.ErrorMessage?.Code == ServerErrorCodes.Forbidden)
                return response;

            return await GetCachedDataAsync();
        }

        /// <summary>
        /// Sealed so that every live fetch of a cached request also refreshes the local copy and
        /// its expiry.
        /// </summary>
        public sealed override async Task<Response<TResult>> ExecuteRequestAsync()
        {
            var result = await base.ExecuteRequestAsync();

            if (result?.Succeed == true)
            {
                Logger.Information("Live data retrieved. Caching data in local storage.");
                using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // Cancellation is checked before and after the write. If it fires after the
                    // write, the data stays stored but the expiry entry is not updated, because
                    // the throw skips UpdateEntry.
                    CancellationToken.ThrowIfCancellationRequested();

                    await UpdateCacheCore(result.Value, dataContext);

                    CancellationToken.ThrowIfCancellationRequested();
                }

                _cacheValidationService.UpdateEntry(CachedRequestKey, DateTime.UtcNow.AddMinutes(CacheExpirationIntervalInMinutes));

                Logger.Information($"Data cached locally with time expiration interval {CacheExpirationIntervalInMinutes} minutes.");
            }
            else
            {
                Logger.Warning($"No data retrieved. {result?.Error}");
            }

            return result;
        }

        /// <summary>
        /// The returned response always has Succeed false and Type Cached, so callers judge it by
        /// Value. An exception from the cache read replaces the one passed in, so the Error
        /// describes the latest failure.
        /// </summary>
        public async Task<Response<TResult>> GetCachedDataAsync(Exception ex = null)
        {
            Logger.Information("Retrieving locally cached data.");
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                CancellationToken.ThrowIfCancellationRequested();

                var result = new Response<TResult>();

                try
                {
                    result.Value = await GetCachedDataCore(dataContext);
                }
                catch (Exception e)
                {
                    ex = e;
                }

                // With no exception at all, GetError yields an Error whose Message is the empty
                // string.
                result.Error = GetError(ex);
                result.Succeed = false;
                result.Type = ResponseType.Cached;

                if (ex is NoConnectivityDataException)
                {
                    result.Error.ErrorMessage = new ErrorMessage
                    {
                        Code = "418"
                    };
                }

                return result;
            }
        }

        /// <summary>
        /// Builds an Error from an exception. The default message is the full ToString text, or
        /// empty for null; the specific types checked below then overwrite it with the exception's
        /// own Message and add a status or code.
        /// </summary>
        private Error GetError(Exception ex)
        {
            var error = new Error
            {
                Message = ex?.ToString() ?? string.Empty,
            };

            // A TimeoutException keeps the full ToString message but gets status RequestTimeout,
            // which prints as 408.
            if (ex is TimeoutException)
                error.HttpStatusCode = HttpStatusCode.RequestTimeout;

            if (ex is ServerDataException serverEx)
            {
                error.Message = serverEx.Message;
                error.HttpStatusCode = serverEx.HttpStatusCode;
            }

            if (ex is NoConnectivityDataException connectivityEx)
            {
                error.Message = connectivityEx.Message;
                error.ErrorMessage = new ErrorMessage
                {
                    Code = "418"
                };
            }

            if (ex is LiveRequestsForbiddenException rbe)
                error.Message = rbe.Message;

            return error;
        }

    }
}
