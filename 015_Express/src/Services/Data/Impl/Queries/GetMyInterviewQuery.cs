/*
 * Fetches one interview with its details for InterviewDetailsParams and keeps it in the local
 * database. It gives its cached base a live call that maps InterviewWithDetails to
 * IInterviewWithDetails, a read of the stored interview by Argument.Key, and an update from the
 * fetched data.
 */
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Parameters.Interviews;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetMyInterviewQuery : CachedRequestWithArgument<InterviewDetailsParams, IInterviewWithDetails>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMyInterviewQuery(InterviewDetailsParams argument, ICacheValidationService cacheValidationService) : base(argument, cacheValidationService)
        {
        }

        protected override async Task<Response<IInterviewWithDetails>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The reply is deserialized as the concrete InterviewWithDetails model. Its fields are
            // copied into an interface-typed response, because Response<T> cannot be converted
            // between type arguments.
            var response = await restClient.ExecuteRequestAsync<Express.Models.MyJobs.InterviewWithDetails>(Argument);

            return new Response<IInterviewWithDetails>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }

        protected override async Task<IInterviewWithDetails> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads the stored interview by Argument.Key, so each key has its own stored entry.
            return await databaseContext.DatabaseService.GetMyInterviewAsync(Argument.Key);
        }

        protected override async Task UpdateCacheCore(IInterviewWithDetails data, IDatabaseContext databaseContext)
        {
            // Only data is passed, so the stored interview to update is identified from data, not
            // from Argument.Key.
            await databaseContext.DatabaseService.UpdateMyInterviewAsync(data);
        }
    }
}
