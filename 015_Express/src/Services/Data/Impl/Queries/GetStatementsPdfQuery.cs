/*
 * Downloads a statement PDF into a stream the caller supplies, with the local file name built from
 * Argument.Year and Argument.CtlNum and the base address read from the current configuration.
 */
using System.IO;
using System.Threading.Tasks;
using Express.Core.Services.Configuration;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
    public class GetStatementsPdfQuery : CachedFileRequestWithArgument<PdfParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetStatementsPdfQuery(PdfParams searchParams) : base(searchParams)
        {
        }

        protected override string FileRelativePath => GetFileRelativePath();
        /// <summary>
        /// Re-read from the configuration service on every access, so the current configuration is
        /// used each time the property is read.
        /// </summary>
        protected override string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;

        protected override async Task<FileResponse> GetLiveDataCore(IRestClient restClient, Stream targetStream)
        {
            return await restClient.ExecuteRequestAsync(Argument, targetStream);
        }

        private string GetFileRelativePath()
        {
            // For example Year 2023 and CtlNum 45 give
            // PayStatementsFiles/pay_statement2023_45.pdf, joined with the platform's path
            // separator.
            return Path.Combine("PayStatementsFiles", $"pay_statement{Argument.Year}_{Argument.CtlNum}.pdf");
        }
    }
}
