/*
 * Registers the push-notification parameters with the web API and hands the REST response straight
 * back; neither a successful call nor the request-cache hook writes anything to the local
 * database.
 */
using Express.Core.Services.Configuration;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.Services.Data.Requests;
using MvvmCross;
using System.Net.Http;
using System.Threading.Tasks;
using Express.Services.Data.Facades;

namespace Express.Services.Data.Impl.Queries
{
    public class SendPushNotificationTokenCommand : CachedCommandRequest<RegisterParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public SendPushNotificationTokenCommand(RegisterParams request) : base(request)
        {

        }



		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			return await restClient.ExecuteRequestAsync(Argument);
		}

		/// <summary>
		/// The empty body means this command's parameters are never stored locally by this hook.
		/// </summary>
		protected override async Task UpdateRequestCacheCore(RegisterParams data, IDatabaseContext databaseContext)
		{
			//no need to cache token
		}
	}
}
