/*
 * Builds upload requests for job-tracking changes waiting in the local database. A pending job
 * goes into the save request if its status has the Tracked flag and into the remove request
 * otherwise, so each job lands in exactly one of them. A request with no jobs is left out, and the
 * save request comes before the remove request. FinalizeSynchronizationRequests calls
 * SetSynchronizationState with false for the job records.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Persistence.Models.Jobs;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.Extensions;
using Express.Core.Dto.Parameters.TrackedJobs;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Shared.Enums;

namespace Express.Services.Synchronization.Impl.Providers
{
    public class JobsSynchronizationProvider : BaseSynchronizationProvider
    {
        public override async Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext)
        {
            var pendingChanges = await databaseContext.DatabaseService.GetSynchronizationPending<SQLiteJobResponse>();
            var requests = new List<IEndpointDefinition>();

            var saveJobsRequest = GetSavedRequest(pendingChanges);
            var removeJobsRequest = GetRemovedRequest(pendingChanges);
            if (saveJobsRequest != null)
            {
                requests.Add(saveJobsRequest);
            }
            if (removeJobsRequest != null)
            {
                requests.Add(removeJobsRequest);
            }
            // With no pending jobs, the returned collection is empty.
            return requests;
        }

        private static IEndpointDefinition GetSavedRequest(IList<SQLiteJobResponse> pendingChanges)
        {
            // HasFlag is true whenever Tracked is among the set bits, so a status that combines
            // Tracked with other flags still counts as tracked. Duplicate ids are kept.
            var jobIdsToSave = pendingChanges.Where(job => job.TrackedJobStatus.HasFlag(TrackedJobStatus.Tracked)).ToList().Select(job => job.Id).ToList();
            if (jobIdsToSave.Any()) {
                return new SaveTrackedJobsParams() { JobIds = jobIdsToSave };
            }
            return null;
        }

        private static IEndpointDefinition GetRemovedRequest(IList<SQLiteJobResponse> pendingChanges)
        {
            // This filter is the exact negation of the one in GetSavedRequest, so the two lists
            // split the pending jobs between them.
            var jobIdsToRemove = pendingChanges.Where(job => !job.TrackedJobStatus.HasFlag(TrackedJobStatus.Tracked)).ToList().Select(job => job.Id).ToList();
            if (jobIdsToRemove.Any())
            {
                return new RemoveTrackedJobsParams() { JobIds = jobIdsToRemove };
            }
            return null;
        }

        public override async Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SetSynchronizationState<SQLiteJobResponse>(false);
        }
    }
}
