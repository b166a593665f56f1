/*
 * Fetches the certificate type lookup from the server and returns it typed as
 * ICertificateResponse, with no cache. It implements IDeviceIdRequest and IUserAgentRequest but
 * not ISecuredRequest, so no authorization header is added.
 */
using System.Threading.Tasks;
using Express.Models.Lookup;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the certificates type.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="IDeviceIdRequest" />
    public class GetCertificateTypeQuery : RequestWithArgument<CertificatesParams, ICertificateResponse>, IDeviceIdRequest, IUserAgentRequest
    {
        public GetCertificateTypeQuery(CertificatesParams parameters) : base(parameters) { }

        protected override async Task<Response<ICertificateResponse>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<CertificateResponse>(Argument);
            // A new response is built because Response<CertificateResponse> cannot be cast to
            // Response<ICertificateResponse>. Every field is copied, so errors reach the caller.
            return new Response<ICertificateResponse>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
