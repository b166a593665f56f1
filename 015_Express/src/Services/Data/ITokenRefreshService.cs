/*
 * Refreshes authentication through a REST client the caller passes in and returns a token model in
 * a Response.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface ITokenRefreshService
    {
        Task<Response<ITokenModel>> ExpressAuthenticationRefresh(IRestClient restClient);
    }
}
