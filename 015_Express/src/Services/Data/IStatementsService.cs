/*
 * Fetches pay statement data: the checks for one year, the years paid, and PDFs described by
 * StorageFileInfo. The data getters default to Auto. The PDF getters take a CachedFileRequestMode
 * that defaults to null, which leaves the handling of an omitted mode to the implementation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.Models.PayStatements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;

namespace Express.Services.Data
{
    public interface IStatementsService
    {
        Task<Response<IEnumerable<ICheck>>> GetYearChecks(int year, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IYearsPaid>> GetYearsPaid(CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<StorageFileInfo>> GetPdf(IGetPdfParameters parameters, CachedFileRequestMode mode = null);
        
        Task<Response<StorageFileInfo>> GetStatementsPdf(int year, int ctlNumber, CachedFileRequestMode mode = null);

        Task<Response<StorageFileInfo>> GetW2Pdf(int year, CachedFileRequestMode mode = null);
    }
}
