/*
 * Fetches a time card over REST and caches it in the local database under Argument.Key and
 * Argument.BeginningOfWeek, supplying its cached-request base with a live fetch, a cache read and
 * a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.TimeCard;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	public class GetTimeCardQuery : CachedRequestWithArgument<TimeCardParams, ITimeCard>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
	    /// <summary>
	    /// Combines the class name with Argument.Endpoint, so an Endpoint of "current" yields
	    /// "GetTimeCardQuerycurrent" and each endpoint has its own key.
	    /// </summary>
	    public override string CachedRequestKey => GetType().Name + Argument.Endpoint;

		public GetTimeCardQuery(TimeCardParams paramaters, ICacheValidationService cachedValidationService) : 
        base(paramaters, cachedValidationService)
		{
		}

		protected override async Task<Response<ITimeCard>> ExecuteRequestCore(IRestClient restClient)
		{
			var response = await restClient.ExecuteRequestAsync<Models.TimeCard.TimeCard>(Argument);
			return new Response<ITimeCard>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type,
				Value = response.Value
			};
		}

		protected override async Task<ITimeCard> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			return await databaseContext.DatabaseService.GetTimeCard(Argument.Key, Argument.BeginningOfWeek);
		}

		protected override async Task UpdateCacheCore(ITimeCard data, IDatabaseContext databaseContext)
		{
			// Passes false as the last argument; Key and BeginningOfWeek match the read, so a
			// saved card is found again by the same argument.
			await databaseContext.DatabaseService.UpdateTimeCard(data, Argument.Key, Argument.BeginningOfWeek, false);
		}
	}
}
