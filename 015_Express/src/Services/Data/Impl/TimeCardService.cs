/*
 * Reads and updates time cards. The read goes through a cached query and the update through a
 * command, while two helpers read or delete a card in the local database directly, keyed by job
 * details key and week start. The cache validation service is kept only for the read query.
 */
using System;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Queries;
using Express.Services.Support;
using Serilog;
using Express.Interfaces;
using ISerializer = Express.Services.Support.ISerializer;

namespace Express.Services.Data.Impl
{
    public class TimeCardService : DataServiceBase, ITimeCardService
    {
        private ICacheValidationService _cachedValidationService;

        public TimeCardService(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache,
            ICacheValidationService cachedValidationService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            _cachedValidationService = cachedValidationService;
        }

        public async Task<Response<ITimeCard>> GetTimeCard(TimeCardParams parameters,
            CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var timeCardQuery = new GetTimeCardQuery(parameters, _cachedValidationService);

            return await ExecuteCachedRequestAsync(timeCardQuery, mode);
        }

        /// <summary>
        /// Both parameter sets go to the command, and the result is whatever ExecuteRequestAsync
        /// returns, with no cache validation service involved.
        /// </summary>
        public async Task<Response<ITimeCard>> UpdateTimeCard(UpdatedTimeCardParams updateParameters, TimeCardParams cacheParameters)
        {
            var command = new UpdateTimeCardCommand(updateParameters, cacheParameters);
            return await ExecuteRequestAsync(command);
        }

        /// <summary>
        /// Reads only the local database with no network call, and the context is opened read-write
        /// even though nothing is written.
        /// </summary>
        public async Task<ITimeCard> GetTimeCardFromDatabase(string jobDetailsKey, DateTime beginningOfWeek)
        {
            // The await sits inside the using, so the context is disposed only after the read
            // finishes. Returning the task without awaiting would dispose the context while the
            // read could still be running.
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                return await dataContext.DatabaseService.GetTimeCard(jobDetailsKey, beginningOfWeek);
            }
        }

        /// <summary>
        /// Removes only the local copy; the server is not contacted.
        /// </summary>
        public async Task DeleteTimeCardFromDatabase(string jobDetailsKey, DateTime beginningOfWeek)
        {
            using (var dataContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                await dataContext.DatabaseService.DeleteTimeCard(jobDetailsKey, beginningOfWeek);
            }
        }
    }
}
