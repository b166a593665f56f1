/*
 * Loads tracked jobs that match a status filter, either live from the REST service or from the
 * local database, through the cached-request base class. The three overrides supply the live
 * fetch, the stored read and the write-back of fetched data. The filter's Status decides which
 * stored rows are read and under which status new rows are saved.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Express.Core.Services.Rest;
using Express.Core.Models.Jobs;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetTrackedJobsQuery : CachedRequestWithArgument<TrackedJobsFilterParams, IList<IJobResponse>>, ISecuredRequest
    {
        public GetTrackedJobsQuery(TrackedJobsFilterParams searchParams, ICacheValidationService cachedValidationService)
            : base(searchParams, cachedValidationService)
        {
        }

        protected override async Task<Response<IList<IJobResponse>>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<IList<JobResponse>>(Argument);

            // A null Value stays null because of ?.; otherwise each JobResponse is cast into a new
            // list, since IList<JobResponse> cannot be assigned to IList<IJobResponse>.
            return new Response<IList<IJobResponse>>
            {
                Value = response.Value?.Cast<IJobResponse>().ToList(),
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IList<IJobResponse>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // A None filter reads rows with status None or Expired. Any other filter, such as
            // Saved, reads only rows with that one status.
            if (Argument.Status == TrackedJobStatus.None)
                return await databaseContext.DatabaseService.GetTrackedJobs(TrackedJobStatus.None, TrackedJobStatus.Expired);

            return await databaseContext.DatabaseService.GetTrackedJobs(Argument.Status);
        }

        protected override async Task UpdateCacheCore(IList<IJobResponse> data, IDatabaseContext databaseContext)
        {
            // Rows are saved under the requested Status, so a None filter writes under None only,
            // while its read above also covers Expired.
            await databaseContext.DatabaseService.UpdateTrackedJobs(data, Argument.Status);
        }
    }
}
