/*
 * Sends one timesheet-day update to the web API and returns the reply as IDayDetails with Value
 * passed through; no local storage is touched. The endpoint root is read from the current
 * configuration's BaseWebApiAddress each time BaseUrl is accessed.
 */
using Express.Core.Models.Timesheet;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateTimesheetDayCommand : RequestWithArgument<UpdateDayParams, IDayDetails>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
	{
		protected override string BaseUrl { get { return ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress; } }
		public UpdateTimesheetDayCommand(UpdateDayParams request) : base(request)
		{ }

		protected override async Task<Response<IDayDetails>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<DayDetails>(Argument);

			return new Response<IDayDetails>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type,
				Value = result.Value
			};
		}
	}
}
