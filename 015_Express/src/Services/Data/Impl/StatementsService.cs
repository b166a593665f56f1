/*
 * Fetches pay statement data: the checks for one year, the years with payments, and statement or
 * W2 PDFs. Check and year lookups go through ExecuteCachedRequestAsync with the shared cache
 * validation service and a CachedRequestMode. PDFs go through ExecuteCachedFileRequestAsync, which
 * yields StorageFileInfo, with an optional CachedFileRequestMode and no cache validation service.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Models.PayStatements;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    public class StatementsService : DataServiceBase, IStatementsService
    {
        private readonly ICacheValidationService cacheValidationService;

        private string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;

        public StatementsService(IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache,
            ICacheValidationService cacheValidationService) : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            this.cacheValidationService = cacheValidationService;
        }

        /// <summary>
        /// Has no default mode, unlike GetYearsPaid, which defaults to Auto; the year is passed
        /// through unchecked.
        /// </summary>
        public async Task<Response<IEnumerable<ICheck>>> GetYearChecks(int year, CachedRequestMode mode)
        {
            return await ExecuteCachedRequestAsync(new GetYearChecksQuery(
                new YearChecksParams {Year = year},
                cacheValidationService), mode);
        }

        public async Task<Response<IYearsPaid>> GetYearsPaid(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync(new GetPayStatementYearsQuery(
                new YearsParams(), cacheValidationService), mode);
        }
        
        public async Task<Response<StorageFileInfo>> GetPdf(IGetPdfParameters parameters, CachedFileRequestMode mode = null) 
        {
            // Any PdfType other than PayStatements is served as a W2 PDF, which uses only the
            // year, so CtlNum is ignored then.
            if (parameters.PdfType == PdfType.PayStatements)
                return await GetStatementsPdf(parameters.Year, parameters.CtlNum, mode);
            else
                return await GetW2Pdf(parameters.Year, mode);
        }

        /// <summary>
        /// Both year and CtlNum go into the parameters; a null mode is passed to the base runner as
        /// is.
        /// </summary>
        public async Task<Response<StorageFileInfo>> GetStatementsPdf(int year, int ctlNumber, CachedFileRequestMode mode = null)
        {
            return await ExecuteCachedFileRequestAsync(new GetStatementsPdfQuery(
                new PdfParams { CtlNum = ctlNumber, Year = year }), mode);
        }


        public async Task<Response<StorageFileInfo>> GetW2Pdf(int year, CachedFileRequestMode mode = null)
        {
            return await ExecuteCachedFileRequestAsync(new GetW2PdfQuery(
                new W2Params { Year = year}), mode);
        }

    }
}
