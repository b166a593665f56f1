/*
 * Refreshes the cached personal information of the signed-in user; when no user is authenticated,
 * the base class returns false before any check.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetPersonalInformationQueryUpdateExecutor : SimpleAuthenticatedUserRequestUpdateExecutor
    {
        public GetPersonalInformationQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext, accountService)
        {
        }

        /// <summary>
        /// Key of a personal information query with default profile parameters, used for the
        /// staleness check.
        /// </summary>
        public override string RequestKey => new GetPersonalInformationQuery(new GetProfileParams(), CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var personalInfoResult = await DataContext.ProfileService.GetPersonalInformation(Impl.Rest.CachedRequestMode.BackendCached);

            // False here starts the base class backoff; true resets it.
            return personalInfoResult.Succeed;
        }
    }
}
