/*
 * Refreshes the cached available dates of the profile, and only while a user is authenticated,
 * through the base class check.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetDatesAvailableQueryUpdateExecutor : SimpleAuthenticatedUserRequestUpdateExecutor
    {
        public GetDatesAvailableQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext, accountService)
        {
        }

        /// <summary>
        /// Key of a dates query with default parameters; the base class checks it against cache
        /// validity to decide whether Update runs.
        /// </summary>
        public override string RequestKey => new GetDatesAvailableQuery(new GetDatesAvailableParams(), CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var datesAvailableResult = await DataContext.ProfileService.GetDatesAvailable(Impl.Rest.CachedRequestMode.BackendCached);

            // False here makes the base class skip upcoming rounds.
            return datesAvailableResult.Succeed;
        }
    }
}
