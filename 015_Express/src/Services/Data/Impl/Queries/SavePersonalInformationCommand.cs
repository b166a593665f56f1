/*
 * Posts personal-information parameters to the web API and, on a successful reply, converts them
 * to a PersonalInformation model and stores it locally with the flag false. The request-cache hook
 * builds the same model from its data argument and stores it with the flag true, so the two paths
 * differ only in that flag.
 */
using Express.Core.Models.Profile;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
	internal class SavePersonalInformationCommand : CachedCommandRequest<PersonalInformationParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SavePersonalInformationCommand(PersonalInformationParams request) : base(request){}

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					var data = new PersonalInformation(Argument);

					await context.DatabaseService.SavePersonalInformation(data, false);
				}
			}

			return result;
		}

		protected override async Task UpdateRequestCacheCore(PersonalInformationParams data, IDatabaseContext databaseContext)
		{
			var parameters = new PersonalInformation(data);
		
			await databaseContext.DatabaseService.SavePersonalInformation(parameters, true);
		}

	}
}
