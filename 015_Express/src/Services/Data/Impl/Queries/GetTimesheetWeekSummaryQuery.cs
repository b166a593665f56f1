/*
 * Fetches a week's timesheet summary for the given SingleSummaryParams from the REST service,
 * through the cached-request base class that takes the argument and a cache validation service.
 * ExecuteRequestCore reads the reply as the concrete WeekSummary and hands it back as
 * IWeekSummary.
 */
using System.Threading.Tasks;
using Express.Core.Models.Timesheet;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    public class GetTimesheetWeekSummaryQuery : CachedRequestWithArgument<SingleSummaryParams, IWeekSummary>, ISecuredRequest
    {
        public GetTimesheetWeekSummaryQuery(SingleSummaryParams queryArgument, ICacheValidationService cachedValidationService)
            : base(queryArgument, cachedValidationService)
        { }

        protected override async Task<Response<IWeekSummary>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The type argument names the concrete model the reply is read into. The argument
            // object is passed through as is.
            var response = await restClient.ExecuteRequestAsync<WeekSummary>(Argument);

            // The fields are copied one by one because Response<WeekSummary> and
            // Response<IWeekSummary> are distinct types, even though the value itself converts to
            // the interface.
            return new Response<IWeekSummary>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IWeekSummary> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            return null;
        }

        protected override async Task UpdateCacheCore(IWeekSummary data, IDatabaseContext databaseContext)
        {
        }
    }
}
