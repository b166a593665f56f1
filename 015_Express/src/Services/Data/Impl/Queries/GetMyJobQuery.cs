/*
 * Fetches one assigned job in detail for ReferenceParams and keeps it in the local database. It
 * gives its cached base a live call that maps AssignedDetailedJob to IAssignedDetailedJob, a read
 * of the stored job by Argument.Key, and an update from the fetched data.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetMyJobQuery : CachedRequestWithArgument<ReferenceParams, IAssignedDetailedJob>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMyJobQuery(ReferenceParams searchParams, ICacheValidationService cachedValidationService) : base(searchParams, cachedValidationService)
        {
        }

        protected override async Task<Response<IAssignedDetailedJob>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The concrete AssignedDetailedJob converts implicitly to IAssignedDetailedJob, so
            // Value is assigned directly and the remaining fields are copied unchanged.
            var response = await restClient.ExecuteRequestAsync<Express.Models.MyJobs.AssignedDetailedJob>(Argument);

            return new Response<IAssignedDetailedJob>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }

        protected override async Task<IAssignedDetailedJob> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads the stored job by Argument.Key, so each key has its own stored entry.
            return await databaseContext.DatabaseService.GetMyAssignedDetailedJob(Argument.Key);
        }

        protected override async Task UpdateCacheCore(IAssignedDetailedJob data, IDatabaseContext databaseContext)
        {
            // Only data is passed, so the stored job to update is identified from data itself.
            await databaseContext.DatabaseService.UpdateMyAssignedDetailedJob(data);
        }
    }
}
