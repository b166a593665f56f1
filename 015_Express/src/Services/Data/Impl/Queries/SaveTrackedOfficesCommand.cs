/*
 * Marks offices, identified by the SiteCtlnums values in the parameters, as Saved. The parameters
 * go to the web API, and only a successful reply leads to a local TrackOffices write with flag
 * false. The request-cache hook writes the same values and status with flag true.
 */
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
	internal class SaveTrackedOfficesCommand : CachedCommandRequest<SaveTrackedOfficesParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public SaveTrackedOfficesCommand(SaveTrackedOfficesParams request) : base(request){}

		protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
		{
			var response = await restClient.ExecuteRequestAsync(Argument);

			if (response.Succeed)
			{
				using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
				{
					await context.DatabaseService.TrackOffices(Argument.SiteCtlnums, TrackedOfficeStatus.Saved, false);
				}
			}

			// A failed response reaches the caller with no local change made.
			return response;
		}

		protected override async Task UpdateRequestCacheCore(SaveTrackedOfficesParams data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.TrackOffices(data.SiteCtlnums, TrackedOfficeStatus.Saved, true);
		}

	}
}
