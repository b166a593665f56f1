/*
 * Creates a work-history entry through the web API and mirrors it locally once the server
 * succeeds. The server's reply supplies the new entry's Id, which is copied onto the request
 * parameters before they are added to the database, so the local entry carries the server-side
 * identifier.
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
	internal class SaveWorkHistoryCommand : RequestWithArgument<CreateWorkHistoryParams, IWorkHistoryResponse>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		protected override string BaseUrl { get { return ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress; } }
		public SaveWorkHistoryCommand(CreateWorkHistoryParams request) : base(request) { }

		protected override async Task<Response<IWorkHistoryResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<WorkHistoryResponse>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					// The Id must be set before AddWorkHistory runs, or the stored entry would
					// lack the identifier the server assigned.
					Argument.Id = result.Value.Id;
					await context.DatabaseService.AddWorkHistory(Argument);
				}
			}

			// The reply's Value is passed through, so the caller also receives the created entry.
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
