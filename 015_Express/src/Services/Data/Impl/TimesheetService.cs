/*
 * Gives access to timesheet data: a week summary is read through a cached query, while week
 * submission and day updates are sent as uncached commands. Only the summary query gets the cache
 * validation service.
 */
using System;
using Express.Services.Data.Impl.Rest;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.Models.Timesheet;
using Express.MobileApi.Dto.Interfaces;
using Express.MobileApi.Dto.Json;
using Express.Services.Data.Impl.Queries;
using Express.Services.Support;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Serilog;
using Express.Interfaces;
using ISerializer = Express.Services.Support.ISerializer;

namespace Express.Services.Data.Impl
{
    public class TimesheetService : DataServiceBase, ITimesheetService
    {
        /// <summary>
        /// Set once in the constructor and handed to each summary query.
        /// </summary>
        private ICacheValidationService _cachedValidationService;

        /// <summary>
        /// Every dependency except the cache validation service goes unchanged to DataServiceBase.
        /// </summary>
        public TimesheetService(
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

        /// <summary>
        /// key and beginningOfWeek are wrapped in a SingleSummaryParams, and mode defaults to Auto
        /// and is passed on to ExecuteCachedRequestAsync unchanged.
        /// </summary>
        public async Task<Response<IWeekSummary>> GetTimesheetWeekSummary(string key, DateTime beginningOfWeek, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var timesheetQuery = new GetTimesheetWeekSummaryQuery(new SingleSummaryParams
            {
                Key = key,
                BeginningOfWeek = beginningOfWeek
            }, _cachedValidationService);

            return await ExecuteCachedRequestAsync(timesheetQuery, mode);
        }

        /// <summary>
        /// Returns a plain Response with no value; results and exceptions come straight from
        /// ExecuteRequestAsync.
        /// </summary>
        public async Task<Response> SubmitTimesheetWeek(SubmitWeekParams parameters)
        {
            return await ExecuteRequestAsync(new SubmitTimesheetWeekCommand(parameters));
        }

        /// <summary>
        /// Returns the updated day details as produced by UpdateTimesheetDayCommand through
        /// ExecuteRequestAsync.
        /// </summary>
        public async Task<Response<IDayDetails>> UpdateTimesheetDay(UpdateDayParams parameters)
        {
            return await ExecuteRequestAsync(new UpdateTimesheetDayCommand(parameters));
        }
    }
}
