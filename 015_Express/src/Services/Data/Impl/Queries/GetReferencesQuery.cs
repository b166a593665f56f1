/*
 * Fetches a list of references over REST and stores the list in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Core.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	public class GetReferencesQuery : CachedRequestWithArgument<GetWorkReferencesParams, IEnumerable<IReference>>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
		public GetReferencesQuery(GetWorkReferencesParams searchParams, ICacheValidationService chaCacheValidationService) : 
        base(searchParams, chaCacheValidationService)
        {
		}

		protected override async Task<Response<IEnumerable<IReference>>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into IEnumerable<Reference>; assigning it to IEnumerable<IReference>
			// compiles through IEnumerable covariance, so the same sequence is passed on without a
			// conversion step.
			var response = await restClient.ExecuteRequestAsync<IEnumerable<Reference>>(Argument);
			return new Response<IEnumerable<IReference>>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Value = response.Value,
				Type = response.Type
			};
		}

		protected override async Task<IEnumerable<IReference>> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			// The read takes no key, so the whole stored list is returned regardless of the
			// parameters.
			return await databaseContext.DatabaseService.GetReferences();
		}

		protected override async Task UpdateCacheCore(IEnumerable<IReference> data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SaveReferences(data);
		}
	}
}
