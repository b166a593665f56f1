/*
 * Loads the country lookup as a cached request. It reads and saves the lookup in the local
 * database through two overrides and fetches it from the server through the third. Only
 * IDeviceIdRequest is implemented, so PopulateHeaders adds the device id header alone.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Lookup;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the countries.
    /// </summary>
    /// <seealso cref="CachedRequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="IDeviceIdRequest" />
    public class GetCountriesQuery : CachedRequestWithArgument<CountriesParams, ICountryResponse>, IDeviceIdRequest
    {
        public GetCountriesQuery(CountriesParams parameters, ICacheValidationService cacheValidationService) : base(parameters, cacheValidationService) { }

        /// <summary>
        /// Returns int.MaxValue, the longest interval in minutes that this int property can
        /// express, in place of the base class's value.
        /// </summary>
        protected override int CacheExpirationIntervalInMinutes => int.MaxValue;

        protected override async Task<Response<ICountryResponse>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<CountryResponse>(Argument);
            return new Response<ICountryResponse>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<ICountryResponse> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Returns the stored country response without a network call.
            return await databaseContext.DatabaseService.GetCountryResponse();
        }

        protected override async Task UpdateCacheCore(ICountryResponse data,
            IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SaveCountryResponse(data);
        }
    }
}
