/*
 * Refreshes the cached country list and then each country's states, without requiring a signed-in
 * user.
 */
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetCountriesAndStatesQueryUpdateExecutor : RequestUpdateExecutor
    {
        public GetCountriesAndStatesQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext)
            : base(cacheValidationService, dataContext)
        {
        }

        /// <summary>
        /// Only the countries request's key is checked for staleness; the states are refreshed
        /// whenever the countries are.
        /// </summary>
        public override string RequestKey => new GetCountriesQuery(new CountriesParams(), CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var result = await DataContext.LookupService.GetCountries(Impl.Rest.CachedRequestMode.BackendCached);

            // A failed or empty countries result returns false, which makes the base class skip
            // later rounds.
            if (!result.Succeed || result.Value == null)
            {
                return false;
            }

            // States for all countries are requested in parallel; their results are not inspected,
            // so the method returns true once the countries succeed.
            await Task.WhenAll(result.Value.Countries.Select(c => DataContext.LookupService.GetStates(c.Id, Impl.Rest.CachedRequestMode.BackendCached)));

            return true;
        }
    }
}
