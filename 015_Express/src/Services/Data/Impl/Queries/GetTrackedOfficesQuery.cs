/*
 * Loads tracked offices that match a status filter, either live from the REST service or from the
 * local database, through the cached-request base class. The three overrides supply the live
 * fetch, the stored read and the write-back of fetched data. The filter's Status decides which
 * stored rows are read and under which status new rows are saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Office;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetTrackedOfficesQuery : CachedRequestWithArgument<TrackedOfficesFilterParams, IList<IOffice>>, ISecuredRequest
    {
        public GetTrackedOfficesQuery(TrackedOfficesFilterParams searchParams, ICacheValidationService cachedValidationService)
            : base(searchParams, cachedValidationService)
        {
        }

        protected override async Task<Response<IList<IOffice>>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<IList<Office>>(Argument);

            // A null Value stays null because of ?.; otherwise each Office is cast into a new
            // list, since IList<Office> cannot be assigned to IList<IOffice>.
            return new Response<IList<IOffice>>
            {
                Value = response.Value?.Cast<IOffice>().ToList(),
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }

        protected override async Task<IList<IOffice>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // A None filter reads rows with status None or Saved. Any other filter reads only rows
            // with that one status.
            if (Argument.Status == TrackedOfficeStatus.None)
                return await databaseContext.DatabaseService.GetTrackedOffices(TrackedOfficeStatus.None, TrackedOfficeStatus.Saved);

            return await databaseContext.DatabaseService.GetTrackedOffices(Argument.Status);
        }

        protected override async Task UpdateCacheCore(IList<IOffice> data, IDatabaseContext databaseContext)
        {
            // Rows are saved under the requested Status, so a None filter writes under None only,
            // while its read above also covers Saved.
            await databaseContext.DatabaseService.UpdateTrackedOffices(data, Argument.Status);
        }
    }
}
