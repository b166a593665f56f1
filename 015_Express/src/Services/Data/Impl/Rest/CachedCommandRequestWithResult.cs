/*
 * Runs a command that returns a value and, on any failure except a RestSecurityException, stores
 * the command locally and answers with a value read back from the local cache. Subclasses supply
 * the request write and the cached-value read, and both run on one read-write context inside
 * HandleFailedRequest.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;
using System;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class CachedCommandRequestWithResult<TArgument, TResult> : RequestWithArgument<TArgument, TResult>
        where TArgument : IEndpointDefinition
    {
        protected abstract Task UpdateRequestCacheCore(TArgument data, IDatabaseContext databaseContext);
        protected abstract Task UpdateResponseCacheCore(TResult data, IDatabaseContext databaseContext);
        /// <summary>
        /// Runs on the same context right after UpdateRequestCacheCore, so it reads after the
        /// command has been stored.
        /// </summary>
        protected abstract Task<TResult> GetResponseCacheCore(IDatabaseContext databaseContext);
        protected CachedCommandRequestWithResult(TArgument argument) : base(argument)
        {
        }

        public sealed override async Task<Response<TResult>> ExecuteRequestAsync()
        {
            try
            {
                return await base.ExecuteRequestAsync();
            }
            catch (NoConnectivityDataException e)
            {
                Logger.Information("No connection, caching request");
                return await HandleFailedRequest(e);
            }
            catch (LiveRequestsForbiddenException e)
            {
                Logger.Information("Live requests forbidden, caching request");
                return await HandleFailedRequest(e);
            }
            catch (RestSecurityException)
            {
                // Security failures propagate unchanged and nothing is cached.
                throw;
            }
            catch (Exception e)
            {
                Logger.Information("Some exception, caching request");
                return await HandleFailedRequest(e);
            }
        }

        /// <summary>
        /// Unlike the non-generic CachedCommandRequest, every cached outcome here reports Succeed
        /// false, lost connectivity included. Callers recognise the fallback by Type Cached and
        /// read Value.
        /// </summary>
        private async Task<Response<TResult>> HandleFailedRequest(Exception e = null)
        {
            TResult result;
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                // A cancelled request throws here before anything is written or read.
                CancellationToken.ThrowIfCancellationRequested();
                await UpdateRequestCacheCore(Argument, dataContext);
                result = await GetResponseCacheCore(dataContext);
            }
            Logger.Information("Command data cached locally.");
            return new Response<TResult>
            {
                Error = new Error { Message = e?.ToString() },
                Succeed = false,
                Type = ResponseType.Cached,
                Value = result
            };
        }
    }
}
