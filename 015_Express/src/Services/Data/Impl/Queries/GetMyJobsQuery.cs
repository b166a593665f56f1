/*
 * Fetches the list of assigned jobs for EmployedParams and keeps it in the local database, split
 * by Argument.MyJobtype. It gives its cached base a live call that converts the list of
 * AssignedJob models into IList<IAssignedJob>, plus a read and an update of the stored list for
 * that job type.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetMyJobsQuery : CachedRequestWithArgument<EmployedParams, IList<IAssignedJob>>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMyJobsQuery(EmployedParams searchParams, ICacheValidationService cachedValidationService) : base(searchParams, cachedValidationService)
        {
        }

        protected override async Task<Response<IList<IAssignedJob>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // IList<T> is invariant, so the AssignedJob list is copied into a new
            // IList<IAssignedJob> through Cast and ToList. The ?. keeps Value null rather than
            // throwing when the reply carries no list.
            var response = await restClient.ExecuteRequestAsync<IList<Express.Models.MyJobs.AssignedJob>>(Argument);

            return new Response<IList<IAssignedJob>>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value?.Cast<IAssignedJob>().ToList()
            };
        }

        protected override async Task<IList<IAssignedJob>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads only the stored jobs for Argument.MyJobtype, so lists of different types are
            // kept apart.
            return await databaseContext.DatabaseService.GetMyAssignedJobs(Argument.MyJobtype);
        }

        protected override async Task UpdateCacheCore(IList<IAssignedJob> data, IDatabaseContext databaseContext)
        {
            // Passes the same MyJobtype as the read, so fresh data replaces only the stored list
            // for that type.
            await databaseContext.DatabaseService.UpdateMyAssignedJobs(data, Argument.MyJobtype);
        }
    }
}
