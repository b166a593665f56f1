/*
 * Fetches PersonalInformation over REST and keeps it in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Models.Profile;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	public class GetPersonalInformationQuery : CachedRequestWithArgument<GetProfileParams, IPersonalInformation>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
	{
		public GetPersonalInformationQuery(GetProfileParams parameters, ICacheValidationService cacheValidationService) : base(parameters, cacheValidationService)
		{
		}

		protected override async Task<Response<IPersonalInformation>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into the concrete PersonalInformation model, which is then exposed
			// through the IPersonalInformation interface.
			var response = await restClient.ExecuteRequestAsync<PersonalInformation>(Argument);
			return new Response<IPersonalInformation>
			{
				Value = response.Value,
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type,
			};
		}

		protected override async Task<IPersonalInformation> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			// The stored copy is read without any key from GetProfileParams.
			return await databaseContext.DatabaseService.GetPersonalInformation();
		}

		protected override Task UpdateCacheCore(IPersonalInformation data, IDatabaseContext databaseContext)
		{
			// Passes false as the second save argument and returns the task unawaited, so no async
			// state machine is built.
			return databaseContext.DatabaseService.SavePersonalInformation(data, false);
		}
	}
}
