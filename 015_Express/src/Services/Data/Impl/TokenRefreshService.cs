/*
 * Refreshes the authentication token and stores the new pair in the secure store under keys
 * derived from the device id. ExpressAuthenticationRefresh lets concurrent callers share one
 * running refresh. GetAuthenticationRefresh does the work: it reads the stored refresh token and
 * calls the server with a DeviceId header. It then saves both tokens on success or deletes both
 * when the server rejects the refresh, while a network or other exception leaves the stored tokens
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Express.Configuration;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.Services.Data.Impl.Rest;
using Express.Core.Services.Rest;
using Express.Models;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Parameters.Authentication;
using Serilog;
using Xamarin.Essentials;

namespace Express.Services.Data.Impl
{
    public class TokenRefreshService : ITokenRefreshService
    {
        private readonly IConfigurationService _configurationService;
        private readonly ISecureStoreService _secureStoreService;
        private readonly IDeviceIdService _deviceIdService;
        private readonly ILogger _logger;
        /// <summary>
        /// Guarded by lock(this) and cleared only when the task ran to completion, so a running
        /// task is shared by every caller.
        /// </summary>
        private Task<Response<ITokenModel>> _refreshTokenTask;

        public TokenRefreshService(ISecureStoreService secureStoreService, IConfigurationService configurationService, IDeviceIdService deviceIdService, ILogger logger)
        {
            _configurationService = configurationService;
            _secureStoreService = secureStoreService;
            _deviceIdService = deviceIdService;
            _logger = logger;
        }

        public async Task<Response<ITokenModel>> ExpressAuthenticationRefresh(IRestClient restClient)
        {
            // Within the lock, a task that finished successfully is discarded and a new one
            // started, while one still running is reused. Overlapping calls therefore send a
            // single refresh request and get the same response.
            lock (this)
            {
                if (_refreshTokenTask?.Status == TaskStatus.RanToCompletion)
                {
                    _refreshTokenTask = null;
                }
                if (_refreshTokenTask == null)
                {
                    _refreshTokenTask = Task.Run(async () => {
                        return await GetAuthenticationRefresh(restClient);
                    });
                }
            }
            // Awaited outside the lock because await is not allowed inside a lock statement;
            // ConfigureAwait(false) lets the continuation run on any thread.
            return await _refreshTokenTask.ConfigureAwait(false);
        }

        private async Task<Response<ITokenModel>> GetAuthenticationRefresh(IRestClient restClient)
        {
            // Both the key and the DeviceId header come from GetOrGenerateDeviceId, so tokens are
            // stored per device id.
            var refreshToken = _secureStoreService.GetString(SecureStoreConstants.RefreshTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            // With no stored refresh token the server is not called and the stored tokens are not
            // touched.
            if (string.IsNullOrEmpty(refreshToken))
            {
                _logger.Error($"[TokenRefresh] Refresh token should not be empty");
                return await Task.FromResult(new Response<ITokenModel> { Succeed = false, Error = new Error { Message = "Refresh token is empty" } });
            }

            var customerHeaders = new Dictionary<string, string>();
            customerHeaders["DeviceId"] = _deviceIdService.GetOrGenerateDeviceId();

            Response<TokenModel> response = null;
            try
            {
                response = await restClient.ExecuteRequestAsync<TokenModel>(
                                        new RefreshExpressTokenParams()
                                        {
                                            RefreshToken = refreshToken,
                                            Headers = customerHeaders,
                                        }
                                    );
            }
            catch (RestSecurityException e)
            {
                // The server refused the refresh token (401): the failed response below deletes
                // both tokens.
                response = new Response<TokenModel>
                {
                    Succeed = false,
                    Error = new Error
                    {
                        Message = e.Message
                    }
                };
            }
            catch (Exception e)
            {
                // Any other exception means the server gave no answer, so the stored tokens are kept
                // and a failed response is returned.
                _logger.Warning($"[TokenRefresh] Refreshing the current token threw: {e.Message}");
                return new Response<ITokenModel>
                {
                    Succeed = false,
                    Error = new Error
                    {
                        Message = e.Message
                    }
                };
            }


            // Reached with a server response or after a RestSecurityException. Either way, success
            // saves the new token pair and failure deletes both.
            if (response.Succeed)
            {
                _secureStoreService.SaveString(SecureStoreConstants.AuthTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()), response.Value.Token);
                _secureStoreService.SaveString(SecureStoreConstants.RefreshTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()), response.Value.RefreshToken);
            }
            else
            {
                _logger.Warning($"[TokenRefresh] Refreshing the current token failed with error: {response.Error?.Message}");
                _secureStoreService.DeleteString(SecureStoreConstants.AuthTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
                _secureStoreService.DeleteString(SecureStoreConstants.RefreshTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            }

            // Response<TokenModel> cannot be returned as Response<ITokenModel> because the generic
            // type is invariant, so the fields are copied into a new response.
            return new Response<ITokenModel> { Error = response.Error, Succeed = response.Succeed, Type = response.Type, Value = response.Value };
        }
    }
}
