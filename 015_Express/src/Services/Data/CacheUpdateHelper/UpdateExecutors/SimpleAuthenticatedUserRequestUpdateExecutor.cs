/*
 * Adds an authentication gate in front of the base class update logic for executors that need a
 * signed-in user.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public abstract class SimpleAuthenticatedUserRequestUpdateExecutor : RequestUpdateExecutor
    {
        protected IAccountService AccountService { get; private set; }

        public SimpleAuthenticatedUserRequestUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext)
        {
            AccountService = accountService;
        }

        public override async Task<bool> UpdateIfNeeded()
        {
            if (!AccountService.IsCurrentUserAuthenticated())
            {
                // Returns before the base check, so while signed out neither the skip counter nor
                // the failure count changes.
                return false;
            }

            return await base.UpdateIfNeeded();
        }
    }
}
