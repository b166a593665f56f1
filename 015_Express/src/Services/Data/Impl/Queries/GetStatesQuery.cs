/*
 * Fetches a StateResponse over REST and caches each response in the local database under
 * Argument.CountryId. It supplies its cached-request base with a live fetch, a cache read and a
 * cache write, and implements IDeviceIdRequest alone.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Lookup;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	public class GetStatesQuery :
		CachedRequestWithArgument<StateParams, IStateResponse>,
	IDeviceIdRequest
	{
		/// <summary>
		/// int.MaxValue minutes is 2,147,483,647 minutes, roughly 4,085 years, the longest interval
		/// an int can express.
		/// </summary>
		protected override int CacheExpirationIntervalInMinutes => int.MaxValue;

		public GetStatesQuery(StateParams parameters, ICacheValidationService cacheValidationService) : 
			base(parameters, cacheValidationService)
		{
		}

		protected override async Task<Response<IStateResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			var response = await restClient.ExecuteRequestAsync<StateResponse>(Argument);
			return new Response<IStateResponse>
			{
				Value = response.Value,
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type
			};
		}

		protected override async Task<IStateResponse> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			return await databaseContext.DatabaseService.GetStateResponse(Argument.CountryId);
		}

		protected override async Task UpdateCacheCore(IStateResponse data, IDatabaseContext databaseContext)
		{
			// Saves under the same CountryId used by the read, so entries for different CountryId
			// values stay apart.
			await databaseContext.DatabaseService.SaveStateResponse(Argument.CountryId, data);
		}
	}
}
