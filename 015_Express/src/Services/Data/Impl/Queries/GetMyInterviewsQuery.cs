/*
 * Fetches the list of interviews for InterviewParams and keeps it in the local database. It gives
 * its cached base a live call that converts the list of Interview models into IList<IInterview>, a
 * read of the stored list, and an update that replaces it. Neither database hook uses the
 * argument, so one stored list serves every set of parameters.
 */
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Parameters.Interviews;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetMyInterviewsQuery : CachedRequestWithArgument<InterviewParams, IList<IInterview>>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMyInterviewsQuery(InterviewParams argument, ICacheValidationService cacheValidationService) : base(argument, cacheValidationService)
        {
        }

        protected override async Task<Response<IList<IInterview>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // IList<T> is invariant, so IList<Interview> cannot be assigned to IList<IInterview>.
            // The list is copied through Cast and ToList, and ?. keeps Value null when the reply
            // has no list.
            var response = await restClient.ExecuteRequestAsync<IList<Express.Models.MyJobs.Interview>>(Argument);

            return new Response<IList<IInterview>>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value?.Cast<IInterview>().ToList()
            };
        }

        protected override async Task<IList<IInterview>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Returns the single stored interview list, whatever Argument holds.
            return await databaseContext.DatabaseService.GetMyInterviewsAsync();
        }

        protected override async Task UpdateCacheCore(IList<IInterview> data, IDatabaseContext databaseContext)
        {
            // Replaces the stored list with data, as given.
            await databaseContext.DatabaseService.UpdateMyInterviewsAsync(data);
        }
    }
}
