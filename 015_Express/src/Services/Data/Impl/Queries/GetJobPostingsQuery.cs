/*
 * Runs a job search with JobsSearchParams through the REST service and keeps the last search
 * response in the local database. It gives its cached base a live call that maps FindJobsResponse
 * to IFindJobsResponse, plus a read and an update of the stored response. The cache key is fixed,
 * and neither database hook uses the argument.
 */
using Express.Core.Models.Jobs;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetJobPostingsQuery : CachedRequestWithArgument<JobsSearchParams, IFindJobsResponse>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        /// <summary>
        /// A constant key means every search, whatever its parameters, shares one cache key and one
        /// stored response.
        /// </summary>
        public override string CachedRequestKey { get; } = "JobSearchCachedRequestKey";

        public GetJobPostingsQuery(JobsSearchParams searchParams, ICacheValidationService cacheValidationService) : base(searchParams, cacheValidationService)
        {
        }

        protected override async Task<Response<IFindJobsResponse>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<FindJobsResponse>(Argument);

            return new Response<IFindJobsResponse>()
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IFindJobsResponse> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Returns the single stored search response. The current search parameters are not
            // passed in.
            return await databaseContext.DatabaseService.GetJobsSearchResponse();
        }

        protected override async Task UpdateCacheCore(IFindJobsResponse data, IDatabaseContext databaseContext)
        {
            // Replaces the stored search response with data, again without reference to Argument.
            await databaseContext.DatabaseService.UpdateJobsSearchResponse(data);
        }
    }
}
