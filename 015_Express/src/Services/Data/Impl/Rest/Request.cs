/*
 * Runs one REST call that has no typed value, with the same steps as the typed request:
 * connectivity and live-request checks, a client for BaseUrl, headers, then ExecuteRequestCore. An
 * access denial on an ISecuredRequest triggers a token refresh on a new client and one retry. A
 * failed refresh throws RefreshTokenInvalidException, and other REST failures become
 * ServerDataException. GetDataAsync maps a DataException to a response with HandleDataExceptions.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Services.Data.Requests;
using Serilog;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class Request : RequestBase
    {
        protected abstract Task<Response> ExecuteRequestCore(IRestClient restClient);

        public async virtual Task<Response> ExecuteRequestAsync()
        {
            CheckConnectivity();
            CheckIfLiveRequestsBlocked();

            IRestClient restClient;
            try
            {
                // The using disposes this client before any catch block runs, so the retry path
                // builds its own client.
                using (restClient = RestClientFactory.CreateRestClient(BaseUrl, CancellationToken))
                {
                    Logger.Information("Making request with REST client.");
                    PopulateHeaders();

                    var result = await ExecuteRequestCore(restClient);
                    Logger.Information("Request successful.");
                    return result;
                }
            }
            catch (RestSecurityException ex)
            {
                Logger.Warning("Request failed. Access denied. Error: {0}", ex);
                // Unsecured requests fail without a retry. Unlike the typed version, no status
                // code is set, so Error.HttpStatusCode keeps its default value.
                if (!(this is ISecuredRequest))
                {
                    return new Response
                    {
                        Succeed = false,
                        Error = new Error { Message = "Request failed. Access denied." }
                    };
                }

                try
                {
                using (restClient = RestClientFactory.CreateRestClient(BaseUrl, CancellationToken))
                {
                    Logger.Information("Making refresh token request");
                    var refreshTokenResult = await TokenRefreshService.ExpressAuthenticationRefresh(restClient);
                    if (refreshTokenResult.Succeed)
                    {
                        Logger.Information("Refresh token request succeed, retrying previous request");
                        // Headers are populated again so the retry does not reuse the set from the
                        // first attempt.
                        PopulateHeaders();

                        try
                        {
                            var result = await ExecuteRequestCore(restClient);
                            Logger.Information("Request successful.");
                            return result;
                        }
                        catch (RestSecurityException secondRestSecurityException)
                        {
                            // A second access denial returns that exception's Error instead of
                            // refreshing again.
                            return new Response
                            {
                                Succeed = false,
                                Error = secondRestSecurityException.Error,
                            };
                        }
                    }
                    else
                    {
                        // This exception passes the filter below unwrapped and is not caught by
                        // the sibling RestException catch, so it leaves the method.
                        throw new RefreshTokenInvalidException(HttpStatusCode.Unauthorized);
                    }
                }
                }
                catch (RestException restException) when (!(restException is RefreshTokenInvalidException))
                {
                    // Other REST failures during the refresh or the retry are wrapped as
                    // ServerDataException.
                    Logger.Warning("Request failed. Error: {0}", restException);
                    throw new ServerDataException(restException);
                }
            }
            catch (RestException ex)
            {
                Logger.Warning("Request failed. Error: {0}", ex);
                // First-attempt REST failures other than access denial are wrapped the same way.
                throw new ServerDataException(ex);
            }
        }

        /// <summary>
        /// Returns the live response, or for a DataException the response built by
        /// HandleDataExceptions from a new empty one. Other exceptions propagate.
        /// </summary>
        public async Task<Response> GetDataAsync()
        {
            var result = new Response();

            try
            {
                result = await ExecuteRequestAsync();
            }
            catch (DataException ex)
            {
                result = HandleDataExceptions(ex, result);
            }

            return result;
        }
    }
}
