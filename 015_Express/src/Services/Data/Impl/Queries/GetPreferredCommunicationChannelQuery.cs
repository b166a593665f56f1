/*
 * Fetches the PreferredCommunicationChannel record over REST and keeps a copy in the local
 * database. The class supplies its cached-request base with three hooks: a live fetch that wraps
 * the concrete model as IPreferredCommunicationChannel, a cache read and a cache write.
 */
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
    public class GetPreferredCommunicationChannelQuery : CachedRequestWithArgument<GetPreferredCommunicationChannelParams, IPreferredCommunicationChannel>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetPreferredCommunicationChannelQuery(GetPreferredCommunicationChannelParams parameters, ICacheValidationService cacheValidationService) : base(parameters, cacheValidationService)
        {
        }

        protected override async Task<Response<IPreferredCommunicationChannel>> ExecuteRequestCore(IRestClient restClient)
        {
            // Deserializes into the concrete model; the error, success flag, type and value are
            // copied field by field into the interface-typed Response.
            var response = await restClient.ExecuteRequestAsync<PreferredCommunicationChannel>(Argument);
            return new Response<IPreferredCommunicationChannel>
            {
                Error=response.Error,
                Succeed=response.Succeed,
                Value=response.Value,
                Type=response.Type
            };
        }

        protected override async Task<IPreferredCommunicationChannel> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Reads without a key from the parameters, so the stored value does not depend on
            // which parameters this instance holds.
            return await databaseContext.DatabaseService.GetPreferredCommunicationChannel();
        }

        protected override async Task UpdateCacheCore(IPreferredCommunicationChannel data, IDatabaseContext databaseContext)
        {
            // Awaits the save so any failure surfaces through this method's task.
            await databaseContext.DatabaseService.SavePreferredCommunicationChannel(data);
        }
    }
}
