/*
 * Fetches the completed-high-school record for GetCompletedHighSchoolParams and keeps a copy in
 * the local database. It gives its cached base a live REST call, a read of the stored completion
 * status and a write of a fresh one. Neither database hook uses the argument, so one stored status
 * serves every request.
 */
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetHighSchoolStatusQuery : CachedRequestWithArgument<GetCompletedHighSchoolParams, ICompletedHighSchool>, 
        IDeviceIdRequest,
        ISecuredRequest,
        IUserAgentRequest
    {
        public GetHighSchoolStatusQuery(GetCompletedHighSchoolParams parameters, ICacheValidationService cacheValidationService) : base(parameters, cacheValidationService)
        {
        }

        protected override async Task<Response<ICompletedHighSchool>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // CompletedHighSchool comes from Express.Core.Models.Profile and implements
            // ICompletedHighSchool, which is what lets Value be assigned directly into the
            // interface-typed response.
            var response = await restClient.ExecuteRequestAsync<CompletedHighSchool>(Argument);

            return new Response<ICompletedHighSchool>()
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<ICompletedHighSchool> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Returns the single stored status, whatever Argument holds.
            return await databaseContext.DatabaseService.GetHighSchoolCompletionStatus();
        }

        protected override async Task UpdateCacheCore(ICompletedHighSchool data, IDatabaseContext databaseContext)
        {
            // Stores data as given, without Argument. Together with GetCachedDataCore this is the
            // read and write pair for the cached copy.
            await databaseContext.DatabaseService.SaveHighSchoolCompletionStatus(data);
        }
    }
}
