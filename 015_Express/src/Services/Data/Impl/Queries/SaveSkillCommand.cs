/*
 * Adds a skill through the web API and, only after the server reports success, adds the same
 * request parameters to the local database; a failed call leaves local data untouched and the REST
 * response is returned unchanged.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SaveSkillCommand : RequestWithArgument<CreateSkillParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SaveSkillCommand(CreateSkillParams request) : base(request)
		{ }
		 
		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.AddSkill(Argument);
				}
			}

			return result;
		}

	}
}
