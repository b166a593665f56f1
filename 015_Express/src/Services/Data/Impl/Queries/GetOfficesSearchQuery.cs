/*
 * Runs an office search over REST and keeps the latest result in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetOfficesSearchQuery : CachedRequestWithArgument<OfficeSearchParams, IFindOfficeResponse>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        /// <summary>
        /// A fixed key, the same for every search whatever its parameters.
        /// </summary>
        public override string CachedRequestKey => "OfficeSearchCachedRequestKey";

        public GetOfficesSearchQuery(OfficeSearchParams searchParams, ICacheValidationService cacheValidationService)
            : base(searchParams, cacheValidationService)
        {
        }

        protected override async Task<Response<IFindOfficeResponse>> ExecuteRequestCore(IRestClient restClient)
        {
            // The concrete FindOfficeResponse model is returned typed as IFindOfficeResponse.
            var response = await restClient.ExecuteRequestAsync<Models.Office.FindOfficeResponse>(Argument);
            return new Response<IFindOfficeResponse>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IFindOfficeResponse> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Takes no search parameters, so the cached value is whatever response was last saved,
            // not one matched to Argument.
            return await databaseContext.DatabaseService.GetOfficesSearchResponse();
        }

        protected override async Task UpdateCacheCore(IFindOfficeResponse data, IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.UpdateOfficesSearchResponse(data);
        }
    }
}
