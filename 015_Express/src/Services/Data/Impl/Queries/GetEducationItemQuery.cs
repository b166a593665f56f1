/*
 * Provides the list of education history entries as a cached request. The live call fetches them
 * from the server, and the other two overrides read and write the stored list in the local
 * database. The cache validation service passed to the constructor goes straight to the base
 * class.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the EducationHistory items.
    /// </summary>
    /// <seealso cref="CachedRequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="ISecuredRequest" />
    public class GetEducationItemQuery : CachedRequestWithArgument<GetEducationHistoryItemParams, IEnumerable<IEducationHistoryItem>>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetEducationItemQuery(GetEducationHistoryItemParams searchParam, ICacheValidationService cacheValidationService) : base(searchParam, cacheValidationService) { }

        protected override async Task<Response<IEnumerable<IEducationHistoryItem>>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<IEnumerable<EducationHistoryItem>>(Argument);
            // Value takes the EducationHistoryItem sequence directly through IEnumerable<T>
            // covariance. The other fields are copied so that failures keep their error and type.
            return new Response<IEnumerable<IEducationHistoryItem>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IEnumerable<IEducationHistoryItem>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads the stored entries with no network call.
            return await databaseContext.DatabaseService.GetEducationHistoryItems();
        }

        protected override async Task UpdateCacheCore(IEnumerable<IEducationHistoryItem> data,
            IDatabaseContext databaseContext)
        {
            // Saves the given sequence through the context it receives. This method neither
            // creates nor disposes that context and only performs the save.
            await databaseContext.DatabaseService.SaveEducationHistoryItems(data);
        }
    }
}
