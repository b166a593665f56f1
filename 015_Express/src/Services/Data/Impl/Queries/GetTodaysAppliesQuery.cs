/*
 * Sends OfficeApplicationsDailyLimitParams to the REST service and returns the reply as
 * IOfficesAppliedToday. It derives from RequestWithArgument rather than the cached base, so it has
 * no cache read or cache write override.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Core.Models.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Newtonsoft.Json;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetTodaysAppliesQuery : RequestWithArgument<OfficeApplicationsDailyLimitParams, IOfficesAppliedToday>, ISecuredRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetTodaysAppliesQuery"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        public GetTodaysAppliesQuery(OfficeApplicationsDailyLimitParams request) : base(request)
        {
        }

        /// <summary>
        /// Executes the request code.
        /// </summary>
        /// <param name="restClient">The rest client.</param>
        protected override async Task<Response<IOfficesAppliedToday>> ExecuteRequestCore(IRestClient restClient)
        {
            // The reply is read as the concrete OfficesAppliedTodayResponse and later exposed only
            // through its interface.
            var response = await restClient.ExecuteRequestAsync<OfficesAppliedTodayResponse>(Argument);

            // Error, success flag and type pass through unchanged, so callers see the same outcome
            // the client reported.
            return new Response<IOfficesAppliedToday>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
