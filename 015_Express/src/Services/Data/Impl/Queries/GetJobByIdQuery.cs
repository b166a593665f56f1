/*
 * Loads one job by id from the REST service and keeps it in the local database. Unlike the fixed
 * keys elsewhere, its cache key includes the job id, so different jobs get different keys. The
 * live call maps JobResponse to IJobResponse, and the database hooks read and update the stored
 * job by id.
 */
using Express.Core.Models.Jobs;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetJobByIdQuery : CachedRequestWithArgument<GetJobParams, IJobResponse>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        /// <summary>
        /// Joins the type name, the endpoint and the id. For example, endpoint "jobs" and Id 42
        /// give "GetJobByIdQueryjobs/42".
        /// </summary>
        public override string CachedRequestKey => GetType().Name + Argument.Endpoint + $"/{Argument?.Id}";

        public GetJobByIdQuery(GetJobParams searchParams, ICacheValidationService cacheValidationService) : base(searchParams, cacheValidationService)
        {
        }

        protected override async Task<Response<IJobResponse>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<JobResponse>(Argument);

            return new Response<IJobResponse>()
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IJobResponse> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Looks up the stored job by the same Id that goes into CachedRequestKey.
            return await databaseContext.DatabaseService.GetJobById(Argument.Id);
        }

        protected override async Task UpdateCacheCore(IJobResponse data, IDatabaseContext databaseContext)
        {
            // Only data is passed, so the row to update is identified from data itself, not from
            // Argument.
            await databaseContext.DatabaseService.UpdateJobById(data);
        }
    }
}
