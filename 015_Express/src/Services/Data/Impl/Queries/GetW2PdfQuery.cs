/*
 * Fetches a W-2 PDF for the year in W2Params through a cached file request, which names the local
 * file by that year.
 */
using System.IO;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.Statements;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    public class GetW2PdfQuery : CachedFileRequestWithArgument<W2Params>, ISecuredRequest
    {
        protected override string FileRelativePath => GetFileRelativePath();
        /// <summary>
        /// The web API base address is read from the current configuration on each access rather
        /// than stored.
        /// </summary>
        protected override string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;
        public GetW2PdfQuery(W2Params searchParams) : base(searchParams) { }

        protected override async Task<FileResponse> GetLiveDataCore(IRestClient restClient, Stream targetStream)
        {
            // targetStream is handed to the client to receive the file content, and the client's
            // FileResponse is returned as is.
            return await restClient.ExecuteRequestAsync(Argument, targetStream);
        }

        private string GetFileRelativePath()
        {
            // For a Year value N, this joins W2Files and w2_N.pdf using the platform's path
            // separator.
            return Path.Combine("W2Files", $"w2_{Argument.Year}.pdf");
        }
    }
}
