/*
 * Refreshes the paid years of pay statements for the authenticated user and, when any exist, the
 * checks of the latest year.
 */
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetPayStatementYearsQueryUpdateExecutor : SimpleAuthenticatedUserRequestUpdateExecutor
    {
        public override string RequestKey => new GetPayStatementYearsQuery(new YearsParams(), CacheValidationService).CachedRequestKey;

        public GetPayStatementYearsQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext, accountService)
        { }

        public override async Task<bool> Update()
        {
            var result = await DataContext.StatementsService.GetYearsPaid(Impl.Rest.CachedRequestMode.BackendCached);

            // Null-safe: a missing value, a missing year list or an empty one skips the checks
            // request.
            if (result.Value?.Years?.Any() == true)
            {
                // Fetches checks only for the largest year in the list.
                await DataContext.StatementsService.GetYearChecks(result.Value.Years.Max(), Impl.Rest.CachedRequestMode.BackendCached);
            }

            // Success reflects the years request alone; the checks result is not inspected.
            return result.Succeed;
        }
    }
}
