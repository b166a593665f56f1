/*
 * Runs one typed REST call with a single token-refresh retry. ExecuteRequestAsync checks
 * connectivity and the live-request block, creates a client for BaseUrl, populates headers and
 * calls the subclass's ExecuteRequestCore. On an access-denied failure, requests marked
 * ISecuredRequest refresh the token on a new client and retry once, while other REST failures are
 * rethrown as ServerDataException. GetDataAsync wraps the call and turns a DataException into a
 * response through HandleDataExceptions.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Services.Data.Requests;
using Serilog;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class Request<TResult> : RequestBase
    {
        protected abstract Task<Response<TResult>> ExecuteRequestCore(IRestClient restClient);

        public async virtual Task<Response<TResult>> ExecuteRequestAsync()
        {
            CheckConnectivity();
            CheckIfLiveRequestsBlocked();

            IRestClient restClient;
            try
            {
                // The using disposes this client before the catch blocks run, which is why the
                // retry creates a new one.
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
                // Requests not marked ISecuredRequest get no retry, only a failed response with
                // status Unauthorized.
                if (!(this is ISecuredRequest))
                {
                    return new Response<TResult>
                    {
                        Succeed = false,
                        Error = new Error{ Message = "Request failed. Access denied.", HttpStatusCode = HttpStatusCode.Unauthorized }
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
                        // Headers are populated again after the refresh, so the retry does not
                        // reuse the set built for the first attempt.
                        PopulateHeaders();

                        try
                        {
                            var result = await ExecuteRequestCore(restClient);
                            Logger.Information("Request successful.");
                            return result;
                        }
                        catch (RestSecurityException secondRestSecurityException)
                        {
                            // A second access denial ends the attempt with the exception's own
                            // Error rather than triggering another refresh.
                            return new Response<TResult>
                            {
                                Succeed = false,
                                Error = secondRestSecurityException.Error,
                            };
                        }
                    }
                    else
                    {
                        // A failed refresh throws. The filter below lets this exception through
                        // unwrapped, and the outer RestException catch does not handle exceptions
                        // raised inside a sibling catch block, so it reaches the caller.
                        throw new RefreshTokenInvalidException(HttpStatusCode.Unauthorized);
                    }
                }
                }
                catch (RestException refreshRestException) when (!(refreshRestException is RefreshTokenInvalidException))
                {
                    // Any other REST failure during the refresh or the retry becomes a
                    // ServerDataException.
                    Logger.Warning("Request failed. Error: {0}", refreshRestException);
                    throw new ServerDataException(refreshRestException);
                }
            }
            catch (RestException ex)
            {
                // First-attempt REST failures other than access denial are wrapped as
                // ServerDataException.
                Logger.Warning("Request failed. Error: {0}", ex);
                throw new ServerDataException(ex);
            }
        }

        /// <summary>
        /// A DataException is passed with a fresh empty response to HandleDataExceptions, and the
        /// result is cast back to the typed response. Other exceptions propagate.
        /// </summary>
        public async Task<Response<TResult>> GetDataAsync()
        {
            var result = new Response<TResult>();

            try
            {
                result = await ExecuteRequestAsync();
            }
            catch (DataException ex)
            {
                result = (Response<TResult>)HandleDataExceptions(ex, result);
            }

            return result;
        }
    }
}
