/*
 * Sends feedback for one message. The constructor copies the message id and the payload's Liked,
 * FeedbackMessage and Rating into the request parameters, and keeps the payload itself. After a
 * successful API call, or in the request-cache hook, the whole payload is serialized and stored
 * against the message id, with flag false or true respectively.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Support;
using MvvmCross;
using System;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SendFeedbackCommand : CachedCommandRequest<FeedbackNotificationParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		private IFeedbackPayload _payload;
		private readonly ISerializer _serializer;
		/// <summary>
		/// The payload is dereferenced while building the base argument, so a null payload throws
		/// before the constructor body runs.
		/// </summary>
		public SendFeedbackCommand(int messageId, IFeedbackPayload payload) : base(new FeedbackNotificationParams
		{
			Id = messageId,
			Liked = payload.Liked,
			FeedbackMessage = payload.FeedbackMessage,
			Rating = payload.Rating
		})
		{
			// Resolved from the MvvmCross container at construction, so an ISerializer
			// registration must exist before this command is created.
			_serializer = Mvx.IoCProvider.Resolve<ISerializer>();
			_payload = payload;
		}

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var response = await restClient.ExecuteRequestAsync(Argument);

			if (response.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.SendFeedback(Argument.Id, _serializer.Serialize(_payload), false);
				}
			}
			
			return response;
		}

		protected override async Task UpdateRequestCacheCore(FeedbackNotificationParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SendFeedback(data.Id, _serializer.Serialize(_payload), true);
		}
	}
}
