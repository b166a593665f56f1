/*
 * Loads the preferred availability as a cached request. A live call fetches it from the server,
 * and two overrides read and save the stored copy in the local database. The cache validation
 * service given to the constructor goes straight to the base class, and this class keeps no state
 * beyond its argument.
 */
using System.Threading.Tasks;
using Express.Core.Exceptions.Logic;
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the availability.
    /// </summary>
    /// <seealso cref="CachedRequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="ISecuredRequest" />
    public class GetAvailabilityQuery : CachedRequestWithArgument<AvailabilityCheckParams, IAvailability>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetAvailabilityQuery(AvailabilityCheckParams searchParams,
            ICacheValidationService cacheValidationService) : base(searchParams, cacheValidationService) { }

        protected override async Task<Response<IAvailability>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<Availability>(Argument);
            // The concrete Availability reply is rewrapped as IAvailability so it fits the cached
            // base class's result type. All four fields are copied.
            return new Response<IAvailability>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IAvailability> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // GetPreferredAvailability reads the same data that UpdateCacheCore writes with
            // SavePreferredAvailability, so the two overrides must be changed together.
            return await databaseContext.DatabaseService.GetPreferredAvailability();
        }

        protected override async Task UpdateCacheCore(IAvailability data,
            IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SavePreferredAvailability(data);

        }
    }
}
