/*
 * Fetches agreements as a cached request. The base class CachedRequestWithArgument receives the
 * cache validation service and works with three overrides: one for the live server call, one for
 * reading the stored agreements and one for saving them into the local database.
 */
using System.Threading.Tasks;
using Express.Core.Exceptions.Logic;
using Express.Core.Models.Profile;
using Express.Core.Responses.Shared.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the agreements.
    /// </summary>
    /// <seealso cref="CachedRequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="ISecuredRequest" />
    public class GetAgreementsQuery : CachedRequestWithArgument<GetAgreementParams, IAgreement>,
        ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetAgreementsQuery
            (GetAgreementParams searchParams, ICacheValidationService cacheValidationService) : base(searchParams, cacheValidationService) { }

        protected override async Task<Response<IAgreement>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<Agreement>(Argument);
            // The concrete Agreement response is copied into one typed by IAgreement, because
            // Response<T> cannot be converted between type arguments. Error, Succeed and Type
            // travel with Value so failures stay visible.
            return
                new Response<IAgreement>
                {
                    Error = response.Error,
                    Succeed = response.Succeed,
                    Value = response.Value,
                    Type = response.Type
                };
                
        }

        /// <summary>
        /// Reads the agreements last saved in the local database, with no network call.
        /// </summary>
        protected override async Task<IAgreement> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            return await databaseContext.DatabaseService.GetAgreements();
        }

        /// <summary>
        /// Stores the given agreements through the supplied context. That context is passed in
        /// rather than created here, so this method neither opens nor disposes it.
        /// </summary>
        protected override async Task UpdateCacheCore(IAgreement agreementData,
            IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SaveAgreements(agreementData);
        }
    }
}
