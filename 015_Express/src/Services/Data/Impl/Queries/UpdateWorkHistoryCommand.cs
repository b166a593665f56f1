/*
 * Updates a work-history entry through the web API, returns the server's WorkHistoryResponse as
 * the typed result, and on success writes the request parameters locally with AddWorkHistory.
 */
using Express.Core.Models.Profile;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateWorkHistoryCommand : RequestWithArgument<UpdateWorkHistoryParams, IWorkHistoryResponse>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdateWorkHistoryCommand(UpdateWorkHistoryParams request) : base(request) { }

		protected override async Task<Response<IWorkHistoryResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<WorkHistoryResponse>(Argument);

			if (result.Succeed)
			{
				// update database
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					// The request parameters, not the reply, are what reach the database, so the
					// stored entry reflects exactly what was sent.
					await context.DatabaseService.AddWorkHistory(Argument);
				}
			}

			// Value is passed through, so callers get the server's version of the entry.
			return new Response<IWorkHistoryResponse>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Value = result.Value,
				Type = result.Type
			};
		}
	}
}
