/*
 * Submits a timesheet week by passing the parameters straight to the web API; nothing is read from
 * or written to the local database, and the REST response is returned unchanged.
 */
using Express.MobileApi.Dto.Parameters.Timesheet;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SubmitTimesheetWeekCommand : RequestWithArgument<SubmitWeekParams>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
	{
		public SubmitTimesheetWeekCommand(SubmitWeekParams request) : base(request) { }

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			return await restClient.ExecuteRequestAsync(Argument);
		}
	}
}
