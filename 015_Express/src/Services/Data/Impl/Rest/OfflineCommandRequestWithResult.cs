/*
 * Command with a typed result that is answered from the local database. ExecuteRequestAsync opens
 * a read-write context, reads the result with GetResponseCacheCore and returns it as a successful
 * Cached response. No network call or connectivity check is made.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class OfflineCommandRequestWithResult<TResult> : Request<TResult>
    {
        protected abstract Task<TResult> GetResponseCacheCore(IDatabaseContext databaseContext);

        /// <summary>
        /// Sealed so no REST call can be supplied; ExecuteRequestAsync does not call it.
        /// </summary>
        protected sealed override Task<Response<TResult>> ExecuteRequestCore(IRestClient restClient)
        {
            return null;
        }

        async Task UpdateRequestCacheCore()
        {
            await Task.FromResult(true);
        }

        public sealed override async Task<Response<TResult>> ExecuteRequestAsync()
        {
            TResult result;
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                // Cancellation is checked once, before any database work; a cancellation after
                // this point does not stop the read.
                CancellationToken.ThrowIfCancellationRequested();
                await UpdateRequestCacheCore();
                result = await GetResponseCacheCore(dataContext);
            }

            Logger.Information("Command data cached locally.");
            return new Response<TResult>
            {
                Succeed = true,
                Type = ResponseType.Cached,
                Value = result
            };
        }
    }
}
