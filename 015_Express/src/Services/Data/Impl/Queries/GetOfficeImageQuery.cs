/*
 * Downloads an office image into a stream and stores it as a file through
 * CachedFileRequestWithArgument. The image's absolute URL gives the base address, and the endpoint
 * gives a flat local file name under OfficeImages.
 */
using Express.Models.Office;
using Express.Services.Data.Impl.Rest;
using System;
using System.IO;
using System.Threading.Tasks;
using IRestClient = Express.Core.Services.Rest.IRestClient;

namespace Express.Services.Data.Impl.Queries
{
    public class GetOfficeImageQuery : CachedFileRequestWithArgument<OfficeImageParameters>
    {
        public GetOfficeImageQuery(OfficeImageParameters searchParams) : base(searchParams)
        {
        }

        protected override string FileRelativePath => GetFileRelativePath();

        protected override string BaseUrl
        {
            get
            {
                var uri = new Uri(Argument.AbsoluteUrl);
                return uri.Scheme + "://" + uri.Authority;

            }
        }

        /// <summary>
        /// Writes the response body into targetStream, which the base supplies, and returns the
        /// FileResponse describing the outcome.
        /// </summary>
        protected override async Task<FileResponse> GetLiveDataCore(IRestClient restClient, Stream targetStream)
        {
            return await restClient.ExecuteRequestAsync(Argument, targetStream);
        }

        /// <summary>
        /// Removes every slash from the endpoint so it becomes one file name. For example, endpoint
        /// "/img/7" gives "office_img7" under OfftoceImages, joined with the platform separator.
        /// </summary>
        private string GetFileRelativePath()
        {
            return Path.Combine("OfficeImages",
                "office_" + Argument.Endpoint.Replace("/", string.Empty));
        }
    }
}
