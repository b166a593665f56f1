/*
 * Office data access: the main office, a single office by id, searches, applying, today's applies,
 * tracked offices and office images. Fetch methods default CachedRequestMode to Auto.
 * SaveTrackedOfficesAsync reports failure through a callback and returns a bool.
 */
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface IOfficesService
    {
        Task<Response<IOffice>> GetMainOffice(CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IOffice>> GetOffice(int id, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IFindOfficeResponse>> GetOffices(OfficeSearchParams searchParams, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response> ApplyToOfficesAsync(IEnumerable<int> officeIds);

        Task<Response<IOfficesAppliedToday>> GetTodaysAppliesAsync();

        Task<Response<IList<IOffice>>> GetTrackedOffices(TrackedOfficeStatus status, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<bool> SaveTrackedOfficesAsync(List<int> offices, System.Func<Response, Task> onRequestHasFailed);

        Task<Response> RemoveTrackedOffices(List<int> officesSiteCtlNum);

        /// <summary>
        /// The image mode is a CachedFileRequestMode that defaults to null, unlike the
        /// CachedRequestMode parameters elsewhere, and the width is passed alongside the url.
        /// </summary>
        Task<Response<StorageFileInfo>> GetOfficeImage(int siteCltNumber, string url, int width, CachedFileRequestMode mode = null);
    }
}
