/*
 * Changes the preferred communication channel through the web API. On success the reply, read as a
 * PreferredCommunicationChannel, is what gets saved locally, not the request parameters. The
 * returned Response keeps only Error, Succeed and Type, because this command's result is untyped.
 */
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class UpdatePreferredCommunicationChannelCommand : RequestWithArgument<PreferredCommunicationChannelParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public UpdatePreferredCommunicationChannelCommand(PreferredCommunicationChannelParams request) : base(request){}
		
		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<PreferredCommunicationChannel>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.SavePreferredCommunicationChannel(result.Value);
				}
			}

			return new Response
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type
			};
		}
	}
}
