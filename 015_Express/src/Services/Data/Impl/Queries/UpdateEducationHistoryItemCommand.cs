/*
 * Updates a single education-history item through the web API, reads the reply as an
 * EducationHistoryItem and, if the call succeeded, writes that returned item over the local copy
 * via UpdateEducationHistoryItem.
 */
using Express.Core.Models.Profile;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdateEducationHistoryItemCommand : RequestWithArgument<SingleEducationHistoryItemParams, IEducationHistoryItem>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdateEducationHistoryItemCommand(SingleEducationHistoryItemParams request) : base(request) { }
		
		protected override async Task<Response<IEducationHistoryItem>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<EducationHistoryItem>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.UpdateEducationHistoryItem(result.Value);
				}
			}

			// Value is not copied, so callers learn only whether the update worked and, if not,
			// the error; the updated item has already been written to the local database.
			return new Response<IEducationHistoryItem>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type,
			};
		}
	}
}
