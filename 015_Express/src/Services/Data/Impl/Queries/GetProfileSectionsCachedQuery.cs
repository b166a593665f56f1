/*
 * Reads the stored ISections from the local database; unlike GetProfileSectionsQuery it defines no
 * REST fetch, only this cache read through the same GetSections call.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetProfileSectionsCachedQuery : OfflineCommandRequestWithResult<ISections>
    {
        protected override async Task<ISections> GetResponseCacheCore(IDatabaseContext databaseContext)
        {
            return await databaseContext.DatabaseService.GetSections();
        }
    }
}
