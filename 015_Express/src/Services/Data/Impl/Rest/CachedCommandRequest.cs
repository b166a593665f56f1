/*
 * Runs a command request and, when it throws anything except a RestSecurityException, stores the
 * command locally through the subclass's UpdateRequestCacheCore and returns a Cached response
 * instead of throwing. ExecuteRequestAsync is sealed, so subclasses only supply the cache write
 * and cannot drop this fallback.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;
using System;

namespace Express.Services.Data.Impl.Rest
{
    public abstract  class CachedCommandRequest<TArgument> : RequestWithArgument<TArgument>
        where TArgument : IEndpointDefinition
    {
        /// <summary>
        /// Called with a read-write context that HandleFailedRequest opens; the context is disposed
        /// right after this call returns.
        /// </summary>
        protected abstract Task UpdateRequestCacheCore(TArgument data, IDatabaseContext databaseContext);

        public CachedCommandRequest(TArgument argument) : base(argument)
        {
        }

        public sealed override async Task<Response> ExecuteRequestAsync()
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
                // Security failures propagate unchanged and nothing is cached for them.
                throw;
            }
            catch (Exception e)
            {
                Logger.Information("Some exception, caching request");
                return await HandleFailedRequest(e);
            }
        }

        /// <summary>
        /// Type is Cached on every path. Only a NoConnectivityDataException yields Succeed true;
        /// any other exception, or null, yields Succeed false with the exception text as the error
        /// message.
        /// </summary>
        protected async Task<Response> HandleFailedRequest(Exception e = null)
        {
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                // Checked before the write, so a cancelled request throws and stores nothing.
                CancellationToken.ThrowIfCancellationRequested();
                await UpdateRequestCacheCore(Argument, dataContext);
            }
            
            Logger.Information("Data cached locally.");
            var response = new Response();

            if ( e is NoConnectivityDataException)
            {
                response.Succeed = true;
                response.Type = ResponseType.Cached;
            }
            else
            {
                response.Error = new Error { Message = e?.ToString() };
                response.Succeed = false;
                response.Type = ResponseType.Cached;
            }

            return response;
        }
    }
}
