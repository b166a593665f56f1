/*
 * Refreshes the cached profile sections for the authenticated user, using the authentication gate
 * and backoff of its base classes.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetProfileSectionsQueryUpdateExecutor : SimpleAuthenticatedUserRequestUpdateExecutor
    {
        public GetProfileSectionsQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext, accountService)
        {
        }

        /// <summary>
        /// Key of a sections query with default parameters; while that cache entry is valid, Update
        /// is not called.
        /// </summary>
        public override string RequestKey => new GetProfileSectionsQuery(new GetSectionsParams(), CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var profileSectionsResult = await DataContext.ProfileService.GetSections(Impl.Rest.CachedRequestMode.BackendCached);

            // The returned Succeed flag drives the base class skip counter.
            return profileSectionsResult.Succeed;
        }
    }
}
