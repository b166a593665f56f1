/*
 * Fetches the YearsPaid data over REST and caches it locally, supplying its cached-request base
 * with a live fetch, a cache read and a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Profile;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetPayStatementYearsQuery : CachedRequestWithArgument<YearsParams, IYearsPaid>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetPayStatementYearsQuery(YearsParams searchParams, ICacheValidationService cacheValidationService) :
            base(searchParams, cacheValidationService)
        {
        }

        protected override async Task<Response<IYearsPaid>> ExecuteRequestCore(IRestClient restClient)
        {
            // Deserializes into the concrete YearsPaid model, then copies its error, success flag,
            // type and value onto a Response typed by IYearsPaid.
            var response = await restClient.ExecuteRequestAsync<YearsPaid>(Argument);
            return new Response<IYearsPaid>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IYearsPaid> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // The cache read takes no argument, so the YearsParams passed in do not select which
            // stored value comes back.
            return await databaseContext.DatabaseService.GetYearsPaid();
        }

        protected override async Task UpdateCacheCore(IYearsPaid data, IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SaveYearsPaid(data);
        }
    }
}
