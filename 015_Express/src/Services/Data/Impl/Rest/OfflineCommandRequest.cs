/*
 * Command that is stored in the local database instead of being sent. ExecuteRequestAsync opens a
 * read-write context, lets the subclass write with UpdateRequestCacheCore and reports a successful
 * Cached response.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class OfflineCommandRequest : Request
    {
        protected abstract Task UpdateRequestCacheCore(IDatabaseContext databaseContext);

        /// <summary>
        /// Sealed so subclasses can't add a REST call; the overriding ExecuteRequestAsync below
        /// does not call it.
        /// </summary>
        protected sealed override Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            return null;
        }

        /// <summary>
        /// Because this replaces the base version, the connectivity and live-request checks are
        /// skipped, so the command is recorded even when offline.
        /// </summary>
        public sealed override async Task<Response> ExecuteRequestAsync()
        {
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                CancellationToken.ThrowIfCancellationRequested();
                await UpdateRequestCacheCore(dataContext);
            }

            Logger.Information("Command data cached locally.");
            return new Response
            {
                Succeed = true,
                Type = ResponseType.Cached
            };
        }
    }
}
