/*
 * Updates a time card and returns the server's TimeCard model as the result. The extra
 * TimeCardParams passed to the constructor supply Key and BeginningOfWeek, which locate the local
 * time card in all three cache hooks: reading it, writing the request's TimeCard with flag true,
 * and writing the server reply with flag false. A successful online call reuses the response hook,
 * so the local data matches what the server sent.
 */
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;
using TimeCardModel = Express.Models.TimeCard.TimeCard;

namespace Express.Services.Data.Impl.Queries
{
    internal class UpdateTimeCardCommand : CachedCommandRequestWithResult<UpdatedTimeCardParams, ITimeCard>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
	{
		/// <summary>
		/// Kept for the command's lifetime; every cache hook reads Key and BeginningOfWeek from it,
		/// so it must be non-null when they run.
		/// </summary>
		private TimeCardParams _timeCardParams;

		public UpdateTimeCardCommand(UpdatedTimeCardParams request, TimeCardParams timeCardParams) : base(request) 
		{
			_timeCardParams = timeCardParams;
		}

		protected override async Task<Response<ITimeCard>> ExecuteRequestCore(IRestClient restClient)
		{
			var result = await restClient.ExecuteRequestAsync<TimeCardModel>(Argument);

			if (result.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await UpdateResponseCacheCore(result.Value, context);
				}
			}

			return new Response<ITimeCard>
			{
				Error = result.Error,
				Succeed = result.Succeed,
				Type = result.Type,
				Value = result.Value
			};
		}

		protected override async Task<ITimeCard> GetResponseCacheCore(IDatabaseContext databaseContext)
		{
			return await databaseContext.DatabaseService.GetTimeCard(_timeCardParams.Key, _timeCardParams.BeginningOfWeek);
		}

		protected override async Task UpdateRequestCacheCore(UpdatedTimeCardParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.UpdateTimeCard(data.TimeCard, _timeCardParams.Key, _timeCardParams.BeginningOfWeek, true);
		}

		protected override async Task UpdateResponseCacheCore(ITimeCard data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.UpdateTimeCard(data, _timeCardParams.Key, _timeCardParams.BeginningOfWeek, false);
		}
	}
}
