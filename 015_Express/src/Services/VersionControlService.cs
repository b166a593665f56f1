/*
 * Polls the web API about once an hour to learn whether the installed app version is still
 * compatible, and publishes the returned version and store URL over the messenger. Start launches
 * a background loop guarded by a cancellation token source, and Stop cancels it. When the device
 * goes offline the loop stops itself and listens for connectivity again, so a reconnect calls
 * Start and polling resumes with a fresh token source. Each check creates its own REST client,
 * adds device, user-agent and optional secured headers, and turns failures into unsuccessful
 * responses instead of throwing.
 */
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Models.Settings;
using Express.Resources;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Express.Services
{
    public class VersionControlService : IVersionControlService, IValidDataContextUsageEvidence
    {
        /// <summary>
        /// The delay between checks, in milliseconds. It is public and static, so changing it
        /// affects every instance, and a change takes effect only after the current delay ends.
        /// </summary>
        public static int TimeIntervalBeetweenVersionChecks = 3600000; // 1h

        private readonly IConfigurationService _configurationService;
        private readonly IConnectivityService _connectivityService;
        private readonly IHeadersProviderService _headersProviderService;
        private readonly ILogger _logger;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IPlatformProviderService _platformProvider;
        private readonly IRestClientFactory _restClientFactory;
        private readonly IDataContext _dataContext;

        /// <summary>
        /// Null or cancelled means the loop is not running; Start then replaces it with a new
        /// source.
        /// </summary>
        internal CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Holds the app version from the most recent successful check.
        /// </summary>
        private AppVersion _lastVersionCompatibility;

        public VersionControlService(
            IConfigurationService configurationService,
            IConnectivityService connectivityService,
            IHeadersProviderService headersProviderService,
            ILogger logger,
            IMvxMessenger mvxMessenger,
            IPlatformProviderService platformProvider,
            IRestClientFactory restClientFactory,
            IDataContext dataContext)
        {
            _dataContext = dataContext;
            _dataContext.SetValidDataContextUsageEvidence(this);
            _configurationService = configurationService;
            _connectivityService = connectivityService;
            _headersProviderService = headersProviderService;
            _logger = logger;
            _mvxMessenger = mvxMessenger;
            _platformProvider = platformProvider;
            _restClientFactory = restClientFactory;

            // Subscribing here lets a reconnect start polling; the loop removes this handler while
            // the device is online.
            _connectivityService.ConnectivityChanged += ConnectivityService_ConnectivityChanged;
        }

        public void Start()
        {
            // Locking on the instance serialises Start and Stop, so two callers cannot both create
            // a token source.
            lock (this)
            {
                if (_cancellationTokenSource != null && !_cancellationTokenSource.IsCancellationRequested)
                {
                    _logger.Warning("Cannot start VersionControlService as it is already running");
                    return;
                }

                _cancellationTokenSource = new CancellationTokenSource();
                try
                {
                    // The loop runs on the thread pool and is not awaited. If the token is already
                    // cancelled, Task.Run never starts it.
                    var task = Task.Run(APICompatibilityControl, _cancellationTokenSource.Token);
                }
                catch (TaskCanceledException e)
                {
                    _cancellationTokenSource = null;
                    Start();
                }
            }
        }

        internal virtual async Task APICompatibilityControl()
        {
            // The token is captured once, so a later Start that replaces the source does not
            // change this loop's exit condition.
            var cancellationToken = _cancellationTokenSource?.Token ?? CancellationToken.None;

            while (!cancellationToken.IsCancellationRequested)
            {
                if (!_connectivityService.IsConnected)
                {
                    // When offline, the loop cancels the current source, listens for connectivity
                    // again so that a reconnect restarts polling, and ends.
                    Stop();
                    _connectivityService.ConnectivityChanged += ConnectivityService_ConnectivityChanged;
                    _logger.Warning($"{nameof(VersionControlService)} could not check API compatibility - there is no Internet connection");
                    return;
                }

                // When online, the loop stops listening, so connectivity changes do not call Start
                // while a loop is active. Removing a handler that is not subscribed has no effect.
                _connectivityService.ConnectivityChanged -= ConnectivityService_ConnectivityChanged;

                // Passes the current field rather than the captured token, so the request uses
                // whichever source Start stored last.
                var response = await GetAppVersionCompatibilityStatus(_cancellationTokenSource);

                // Failed or empty responses publish nothing, and the loop still waits and tries
                // again.
                if (response.Succeed && response.Value != null)
                {
                    // The store URL from the response is used first; the platform fallback applies
                    // only when that URL is null.
                    var url = response.Value?.AppStoreUrl ?? _platformProvider.FallbackAppStoreUrl;
                    // Value is known to be non-null here, as checked by the condition above.
                    _lastVersionCompatibility = response.Value.AppVersion;

                    _mvxMessenger.Publish(new VersionControlUpdateMessage(this,
                            response.Value.AppVersion,
                            url)
                    );
                }

                // The delay takes no token, so a Stop during the wait ends the loop only after the
                // full interval elapses.
                await Task.Delay(TimeIntervalBeetweenVersionChecks);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                // Stopping when never started or already stopped does nothing.
                if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                _cancellationTokenSource.Cancel();
            }
        }

        public string GetTranslation(string key)
        {
            // Looks the key up in the General resources using General.Culture. ResourceManager
            // returns null for a missing key.
            return General.ResourceManager.GetString(key, General.Culture);
        }

        public async Task<Response<IAppVersionResponse>> GetAppVersionCompatibilityStatus(CancellationTokenSource source)
        {
            // The client is disposed when the method returns, on every path.
            using (var restClient = _restClientFactory.CreateRestClient(_configurationService.GetCurrentConfiguration().BaseWebApiAddress, source.Token))
            {
                // Without a local version number, no request is sent and a failed response
                // carrying a translated message is returned.
                if (!_platformProvider.TryGetVersionNumber(out var currentAppVersion))
                {
                    return new Response<IAppVersionResponse>()
                    {
                        Error = new Error { Message = GetTranslation("CantGetAppVersion") },
                        Succeed = false,
                    };
                }

                var request = new AppVersionParams()
                {
                    CurrentAppVersion = currentAppVersion
                };

                PopulateHeaders(_headersProviderService, request);

                Response<IAppVersionResponse> response = null;
                try
                {
                    var appVersionResponse = await restClient.ExecuteRequestAsync<AppVersionResponse>(request);
                    // Copies the concrete response into the interface-typed Response, field by
                    // field.
                    response = new Response<IAppVersionResponse>()
                    {
                        Error = appVersionResponse.Error,
                        Succeed = appVersionResponse.Succeed,
                        Type = appVersionResponse.Type,
                        Value = appVersionResponse.Value
                    };
                }
                catch (Exception e)
                {
                    // Any exception, including cancellation through the token, is logged and
                    // returned as a failed response with its message.
                    _logger.Error(e.Message);
                    return new Response<IAppVersionResponse>()
                    {
                        Error = new Error { Message = e.Message },
                        Succeed = false,
                    };
                }

                return response;
            }
        }

        private void PopulateHeaders(IHeadersProviderService headersProviderService, IEndpointDefinition request)
        {
            if (request.Headers == null)
            {
                request.Headers = new Dictionary<string, string>();
            }

            var deviceIdKvp = headersProviderService.GetDeviceIdHeader();
            var securedKvp = headersProviderService.GetSecuredHeader();
            var userAgentHeaders = headersProviderService.GetUserAgentHeaders();

            // The device id header is always set, even when its value is null; the secured header
            // is added only when its value is non-null.
            request.Headers[deviceIdKvp.Key] = deviceIdKvp.Value;

            // Later writes win, so a user-agent header with the device id key replaces the device
            // id, and the secured header can replace either.
            foreach (var kvp in userAgentHeaders)
            {
                request.Headers[kvp.Key] = kvp.Value;
            }

            if (securedKvp.Value != null)
            {
                request.Headers[securedKvp.Key] = securedKvp.Value;
            }
        }

        private void ConnectivityService_ConnectivityChanged(object sender, bool isConnected)
        {
            // Disconnects are ignored. A reconnect calls Start, which logs a warning and returns
            // if a loop is already running.
            if (!isConnected)
            {
                return;
            }

            Start();
        }
    }
}
