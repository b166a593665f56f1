/*
 * Sends HasUnsubmittedTimesheetParams to the REST service and returns its bool answer, with no
 * local cache. It is marked as a secured, device-id and user-agent request.
 */
using Express.Services.Data.Impl.Rest;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetHasUnsubmittedTimesheetQuery : RequestWithArgument<MobileApi.Dto.Parameters.Timesheet.HasUnsubmittedTimesheetParams, bool>, Express.Services.Data.Requests.ISecuredRequest,
        Express.Services.Data.Requests.IDeviceIdRequest,
        Express.Services.Data.Requests.IUserAgentRequest
    {
        public GetHasUnsubmittedTimesheetQuery(Express.MobileApi.Dto.Parameters.Timesheet.HasUnsubmittedTimesheetParams argument) : base(argument)
        {
        }

        protected override async Task<Response<bool>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // A bool needs no model mapping, so the copy only re-wraps the same fields. Value
            // carries whatever the client set, even when Succeed is false.
            var response = await restClient.ExecuteRequestAsync<bool>(Argument);

            return new Response<bool>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }
    }
}
