/*
 * Provides the list of available dates as a cached request. Its three overrides cover the live
 * server call, reading the stored list and saving a list into the local database. The base class
 * receives the cache validation service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Exceptions.Logic;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetDatesAvailableQuery : CachedRequestWithArgument<GetDatesAvailableParams, IEnumerable<IDateAvailable>>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetDatesAvailableQuery(GetDatesAvailableParams parameters, ICacheValidationService cacheValidaitonService) : base(parameters, cacheValidaitonService) { }

        protected override async Task<Response<IEnumerable<IDateAvailable>>> ExecuteRequestCore(IRestClient restClient)
        {
            // The server reply is read as DateAvailableDto items. Because IEnumerable<T> is
            // covariant, that sequence is assigned to Value typed as IEnumerable<IDateAvailable>
            // without copying the items.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<MobileApi.Dto.Parameters.ApplicationProfile.DateAvailableDto>>(Argument);
            return new Response<IEnumerable<IDateAvailable>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }

        protected override async Task<IEnumerable<IDateAvailable>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // GetDatesAvailable is the counterpart of SaveDatesAvailable below. Both must handle
            // the same data, or cached reads will not match what was stored.
            return await databaseContext.DatabaseService.GetDatesAvailable();
        }

        protected override async Task UpdateCacheCore(IEnumerable<IDateAvailable> data,
            IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SaveDatesAvailable(data);

        }
    }
}
