/*
 * Sends a job application to the server and, only when the server reports success, marks the same
 * job ids as applied in the local database through a read-write context. The server's typed reply
 * is then rewrapped for callers, so they get the server's outcome unchanged.
 */
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Models.Jobs;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.Jobs;

namespace Express.Services.Data.Impl.Queries
{
    internal class ApplyForJobsCommand : RequestWithArgument<ApplyParams, IJobApplyResponse>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
    {
        public ApplyForJobsCommand(ApplyParams request) : base(request) { }

        protected override async Task<Response<IJobApplyResponse>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<JobApplyResponse>(Argument);
            if (response.Succeed)
            {
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // The ids come from the request's own JobIds, not from the server reply. A
                    // failed request leaves local tracking as it was.
                    await context.DatabaseService.ApplyJobs(Argument.JobIds.ToList(), TrackedJobStatus.Applied, false);
                }
            }
            // Each field is copied into a new response because Response<JobApplyResponse> cannot
            // be converted to Response<IJobApplyResponse>; generic classes do not convert between
            // type arguments.
            return new Response<IJobApplyResponse>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }
    }
}
