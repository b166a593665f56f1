using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;
using System.Net;

namespace Express.Services.Data.Impl
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading.Tasks;

    using Express.Core.Services.Rest;
    using Express.Helpers;
    using Express.Interfaces;
    using Express.Models;
    using Express.Models.Office;
    using Express.Services.Support;

    using MobileApi.Dto.Interfaces.Office;
    using MobileApi.Dto.Parameters.Offices;
    using MobileApi.Dto.Parameters.Shared.Enums;
    using MobileApi.Dto.Parameters.TrackedOffices;
    using Queries;

    /// <summary>
    /// Represents the offices service.
    /// </summary>
    public class OfficesService : DataServiceBase, IOfficesService
    {
        /// <summary>
        /// Used by every cached office query in this service.
        /// </summary>
        private readonly ICacheValidationService _cacheValidationService;
        /// <summary>
        /// Only used to report image load failures.
        /// </summary>
        private readonly IInstabugService _instabugService;

        /// <summary>
        /// Initializes a new instance of the <see cref="OfficesService"/> class.
        /// </summary>
        /// <param name="headersProviderService">The headers header provider service.</param>
        /// <param name="tokenRefreshService">The token refresh service.</param>
        /// <param name="secureStoreService">The secure store service.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="databaseContextFactory">The database context factory.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="restClientFactory">The rest client factory.</param>
        /// <param name="connectivityService">The connectivity service.</param>
        /// <param name="logger">The logger.</param>
        public OfficesService(IHeadersProviderService headersProviderService, ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService, ISerializer serializer, IDatabaseContextFactory databaseContextFactory, IConfigurationService configurationService, IRestClientFactory restClientFactory, IConnectivityService connectivityService, ILogger logger, IFileCache fileCache, ICacheValidationService cacheValidationService, IInstabugService instabugService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            _cacheValidationService = cacheValidationService;
            _instabugService = instabugService;
        }

        /// <summary>
        /// Gets the office.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IOffice>> GetMainOffice(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // Takes no arguments, so there is one main office per user.
            var request = new GetMainOfficeQuery(new MainOfficeParams(), _cacheValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Gets an office.
        /// </summary>
        /// <param name="id">The SiteCltNum of the office to get.</param>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IOffice>> GetOffice(int id, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // The id is the office SiteCltNum, not a list index.
            var request = new GetOfficeQuery(new OfficeParams { Id = id }, _cacheValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Gets a list of offices matching the specified parameters.
        /// </summary>
        /// <param name="searchParams">The search parameters.</param>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IFindOfficeResponse>> GetOffices(OfficeSearchParams searchParams, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // The search parameters are passed through unchanged, so every distinct search is its
            // own request.
            var request = new GetOfficesSearchQuery(searchParams, _cacheValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Applies to office.
        /// </summary>
        /// <param name="officeIds">The office ids.</param>
        public async Task<Response> ApplyToOfficesAsync(IEnumerable<int> officeIds)
        {
            // Several offices can be applied to in one request. The ids are passed through without
            // checks for empty or duplicate values.
            var parameters = new ApplyForOfficeParams { SiteCtlNums = officeIds };
            var request = new ApplyToOfficeCommand(parameters);
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the todays applies asynchronous.
        /// </summary>
        public async Task<Response<IOfficesAppliedToday>> GetTodaysAppliesAsync()
        {
            var parameters = new OfficeApplicationsDailyLimitParams();
            var request = new GetTodaysAppliesQuery(parameters);
            // Not cached, so the count of today's applications is always read from the server.
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// Gets the tracked offices asynchronous.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IList<IOffice>>> GetTrackedOffices(TrackedOfficeStatus status, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // The status filter is part of the parameters, so each TrackedOfficeStatus is
            // requested separately.
            var parameters = new TrackedOfficesFilterParams { Status = status };

            var request = new GetTrackedOfficesQuery(parameters, _cacheValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Saves the tracked offices asynchronous.
        /// </summary>
        /// <param name="offices">The offices.</param>
        /// <param name="onRequestHasFailed">The on request has failed.</param>
        public async Task<bool> SaveTrackedOfficesAsync(List<int> offices, Func<Response, Task> onRequestHasFailed)
        {
            var parameters = new SaveTrackedOfficesParams { SiteCtlnums = offices };
            var request = new SaveTrackedOfficesCommand(parameters);
            var response = await ExecuteRequestAsync(request);

            // Success means the response contains a value. A response without one counts as a
            // failure even if the call itself completed.
            if (!DtoExtensions.ResponsesContainValue(response))
            {
                // The callback is optional. With null, a failure just returns false.
                if (onRequestHasFailed != null)
                {
                    await onRequestHasFailed.Invoke(response);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the tracked offices asynchronous.
        /// </summary>
        /// <param name="officesSiteCtlNum">The offices SiteCTL number.</param>
        public async Task<Response> RemoveTrackedOffices(List<int> officesSiteCtlNum)
        {
            // Unlike SaveTrackedOfficesAsync, this returns the raw Response and takes no failure
            // callback.
            var parameters = new RemoveTrackedOfficesParams { SiteCtlnums = officesSiteCtlNum };
            var request = new RemoveTrackedOfficesCommand(parameters);
            return await ExecuteRequestAsync(request);
        }

        /// <summary>
        /// siteCltNumber is not used in the request. The image is identified only by its URL and
        /// width. A null mode is passed through to the cached file request.
        /// </summary>
        public async Task<Response<StorageFileInfo>> GetOfficeImage(int siteCltNumber, string url, int width, CachedFileRequestMode mode = null)
        {
            // Width is part of the parameters, so the same URL at another width is a separate
            // request.
            var request = new GetOfficeImageQuery(new OfficeImageParameters { AbsoluteUrl = url, Width = width });
            var result = await ExecuteCachedFileRequestAsync(request, mode);

            if (!result.Succeed)
            {
                // A 304 Not Modified reply does not succeed here but is not reported. Any other
                // failure is reported, including one with no error object, because a null error
                // gives a null status code that is not NotModified.
                if (result.Error?.HttpStatusCode != HttpStatusCode.NotModified)
                {
                    var errorData = InstabugErrorHelper.CreateInstabugErrorData("Get office image error", result.Error);

                    // Reporting is awaited before returning, so a slow crash report delays the
                    // result.
                    await _instabugService.ReportError(errorData);
                }
            }

            // The result is returned unchanged whether or not an error was reported.
            return result;
        }
    }
}
