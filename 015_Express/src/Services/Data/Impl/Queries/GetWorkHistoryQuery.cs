/*
 * Loads the user's work history list, either live from the REST service or from the local
 * database, through the cached-request base class. The overrides supply the live fetch, the stored
 * read and the write-back of fetched data. The stored read and write take no key from the
 * argument, so they cover the whole stored list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    public class GetWorkHistoryQuery : CachedRequestWithArgument<GetWorkHistoriesParams, IEnumerable<IWorkHistory>>, ISecuredRequest
    {
        public GetWorkHistoryQuery(GetWorkHistoriesParams searchParams, ICacheValidationService cacheValidationService)
            : base(searchParams, cacheValidationService)
        { }

        protected override async Task<Response<IEnumerable<IWorkHistory>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The reply is read as a sequence of the concrete WorkHistory model.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Core.Models.Profile.WorkHistory>>(Argument);

            // No Cast is needed here, unlike the IList queries, because IEnumerable<T> is
            // covariant and a sequence of WorkHistory converts to IEnumerable<IWorkHistory>.
            return new Response<IEnumerable<IWorkHistory>>
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IEnumerable<IWorkHistory>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // The stored read takes no argument, so every search parameter is ignored on the
            // cached path.
            return await databaseContext.DatabaseService.GetWorkHistory();
        }

        protected override async Task UpdateCacheCore(IEnumerable<IWorkHistory> data, IDatabaseContext databaseContext)
        {
            // The fetched sequence is saved as a whole.
            await databaseContext.DatabaseService.SaveWorkHistory(data);
        }
    }
}
