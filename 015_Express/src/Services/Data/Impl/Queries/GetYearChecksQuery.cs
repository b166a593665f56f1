/*
 * Loads the pay checks for one year, either live from the REST service or from the local database,
 * through the cached-request base class. The stored read and the write-back are both keyed by
 * Argument.Year, so each year's checks are cached separately.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Models.PayStatements;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    public class GetYearChecksQuery : CachedRequestWithArgument<YearChecksParams, IEnumerable<ICheck>>, ISecuredRequest
    {
        public GetYearChecksQuery(YearChecksParams searchParams, ICacheValidationService cacheValidationService)
            : base(searchParams, cacheValidationService)
        { }

        protected override async Task<Response<IEnumerable<ICheck>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The reply is read as a sequence of the concrete PayCheck model.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<PayCheck>>(Argument);

            // Value assigns directly because IEnumerable<T> is covariant, so no Cast or new list
            // is made.
            return new Response<IEnumerable<ICheck>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IEnumerable<ICheck>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Only checks stored under the requested year are returned.
            return await databaseContext.DatabaseService.GetChecks(Argument.Year);
        }

        protected override async Task UpdateCacheCore(IEnumerable<ICheck> data, IDatabaseContext databaseContext)
        {
            // The same year is used as the key, so a later read for that year finds these rows.
            await databaseContext.DatabaseService.SaveChecks(Argument.Year, data);
        }
    }
}
