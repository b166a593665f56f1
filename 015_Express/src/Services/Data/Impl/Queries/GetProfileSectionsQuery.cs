/*
 * Fetches profile Sections over REST and keeps them in the local database, supplying its
 * cached-request base with a live fetch, a cache read and a cache write.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetProfileSectionsQuery : CachedRequestWithArgument<GetSectionsParams, ISections>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetProfileSectionsQuery(GetSectionsParams searchParams, ICacheValidationService cacheValidaitonService) : 
            base(searchParams, cacheValidaitonService)
        {
        }

        protected override async Task<Response<ISections>> ExecuteRequestCore(IRestClient restClient)
        {
            // Deserializes into the concrete Sections model, then copies the response fields onto
            // a Response typed by ISections.
            var response = await restClient.ExecuteRequestAsync<Sections>(Argument);
            return new Response<ISections>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type,
                Value = response.Value
            };
        }

        protected override async Task<ISections> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Same GetSections read as GetProfileSectionsCachedQuery, and it ignores the
            // GetSectionsParams argument.
            return await databaseContext.DatabaseService.GetSections();
        }

        protected override Task UpdateCacheCore(ISections data, IDatabaseContext databaseContext)
        {
            // Returns the save task unawaited rather than awaiting it inside an async method.
            return databaseContext.DatabaseService.SaveSections(data);
        }
    }
}
