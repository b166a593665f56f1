/*
 * Fetches one office over REST and keeps a copy in the local database, supplying its
 * cached-request base with a live fetch, a cache read by Argument.Id and a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	internal class GetOfficeQuery : CachedRequestWithArgument<OfficeParams, IOffice>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public GetOfficeQuery(OfficeParams parameters, ICacheValidationService cachedValidationService) : base(parameters, cachedValidationService)
		{
		}

		protected override async Task<Response<IOffice>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into the concrete Office model, then copies each field onto a Response
			// typed by the IOffice interface.
			var response = await restClient.ExecuteRequestAsync<Office>(Argument);
			return new Response<IOffice>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type,
				Value = response.Value
			};
		}

		protected override async Task<IOffice> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			return await databaseContext.DatabaseService.GetOffice(Argument.Id);
		}

		protected override Task UpdateCacheCore(IOffice data, IDatabaseContext databaseContext)
		{
			// Returns the save task unawaited, so the method needs no async state machine.
			return databaseContext.DatabaseService.SaveOffice(data);
		}
	}
}
