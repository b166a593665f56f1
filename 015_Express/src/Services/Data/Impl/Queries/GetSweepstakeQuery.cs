/*
 * Fetches a Sweepstake over REST and keeps a copy in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Settings;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	public class GetSweepstakeQuery : CachedRequestWithArgument<SweepstakeParams, ISweepstake>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public GetSweepstakeQuery(SweepstakeParams argument, ICacheValidationService cacheValidationService) : base(argument, cacheValidationService)
		{
		}

		protected override async Task<Response<ISweepstake>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into the concrete Sweepstake model, exposed through ISweepstake in the
			// returned Response.
			var response = await restClient.ExecuteRequestAsync<Sweepstake>(Argument);
			return new Response<ISweepstake>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type,
				Value = response.Value
			};
		}

		protected override async Task<ISweepstake> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			// Reads without a key from SweepstakeParams, so the stored value does not depend on
			// the parameters.
			return await databaseContext.DatabaseService.GetSweepstake();
		}

		protected override async Task UpdateCacheCore(ISweepstake data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.UpdateSweepstake(data);
		}
	}
}
