/*
 * Pushes locally pending changes to the backend. A run starts when connectivity switches to
 * connected, when a NeedSynchronizationMessage arrives, or on a direct call.
 * SynchronizeDataIfNeededAsync makes overlapping callers share the run already in progress. Each
 * run opens one read-write database context and walks the providers in a fixed order, sending each
 * provider's requests one by one with freshly populated headers. A security error leads to one
 * token refresh and one retry. A provider is finalized only after all its requests went through.
 * Any failure ends the run with false; a full run publishes SynchronizationCompletedMessage and
 * returns true.
 */
using Express.Core.Services.Logging;
using Express.Core.Services.Persistence;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.Messages;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data;
using Express.Services.Support;
using Express.Services.Synchronization.Impl;
using Express.Services.Synchronization.Impl.Providers;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Net;

namespace Express.Services.Synchronization
{
    /// <summary>
    /// Implementation of the data synchronization service
    /// </summary>
    public class SynchronizationService : ISynchronizationService
    {
        /// <summary>
        /// Gets the headers provider service object.
        /// </summary>
        private readonly IHeadersProviderService _headersProviderService;

        /// <summary>
        /// Gets the connectivity service object.
        /// </summary>
        private readonly IConnectivityService _connectivityService;

        private readonly IRestClientFactory _restClientFactory;

        private readonly IDatabaseContextFactory _databaseContextFactory;

        private readonly IConfigurationService _configurationService;

        private readonly ISynchronizationBarService _synchronizationBarService;

        private readonly ITokenRefreshService _tokenRefreshService;
        private readonly IMvxMessenger _messenger;

        private readonly ILogger _logger;

        /// <summary>
        /// Walked in list order on every run. A failure in one provider skips the providers after
        /// it, while earlier ones have already been finalized.
        /// </summary>
        private readonly IList<ISynchronizationRequestProvider> _syncRequestProviders;
        /// <summary>
        /// The current or most recent run, shared by all callers. It is read and replaced only
        /// inside lock(this).
        /// </summary>
        private Task<bool> _synchronizationTask;
        /// <summary>
        /// Kept in a field because the MvvmCross messenger holds subscriptions weakly, and dropping
        /// the token would let the subscription be collected.
        /// </summary>
        private readonly MvxSubscriptionToken _needSyncToken;

        public SynchronizationService(IPushNotificationTokenStateHolder pushNotificationTokenStateHolder,
            IDatabaseContextFactory databaseContextFactory,
            IHeadersProviderService headersProviderService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            IConfigurationService configurationService,
            ISynchronizationBarService synchronizationBarService,
            ITokenRefreshService tokenRefreshService,
            IMvxMessenger messenger,
            ILogger logger)
        {
            _headersProviderService = headersProviderService;
            _connectivityService = connectivityService;
            _databaseContextFactory = databaseContextFactory;
            _restClientFactory = restClientFactory;

            _configurationService = configurationService;
            _synchronizationBarService = synchronizationBarService;
            _tokenRefreshService = tokenRefreshService;
            _logger = logger;

            _messenger = messenger;
            // Order matters: the notification token is registered first and time cards go last.
            _syncRequestProviders = new List<ISynchronizationRequestProvider>
            {
                new NotificationTokenSynchronizationProvider(pushNotificationTokenStateHolder),
                new JobsSynchronizationProvider(),
                new PersonalProfileSynchronizationProvider(),
                new JobApplicationsSynchronizationProvider(),
                new TimeCardSynchronizationProvider()
            };

            // Regaining connectivity triggers a run, so changes queued while offline get pushed.
            _connectivityService.ConnectivityChanged += ConnectivityService_ConnectivityChanged;
            _needSyncToken = messenger.Subscribe<NeedSynchronizationMessage>(NeedSynchronizationMessageHandler);
        }

        /// <summary>
        /// A finished task is cleared and replaced by a new run. An unfinished one is returned to
        /// every caller, so three quick triggers produce one run, not three.
        /// </summary>
        public async Task<bool> SynchronizeDataIfNeededAsync()
        {
            lock (this)
            {
                if (_synchronizationTask?.Status == TaskStatus.RanToCompletion)
                {
                    _synchronizationTask = null;
                }

                if (_synchronizationTask == null)
                {
                    // Task.Run moves the work off the calling thread, which can be the messenger
                    // or connectivity callback thread.
                    _synchronizationTask = Task.Run(async () => await SynchronizeData());
                }
            }

            // Awaited outside the lock so the lock is never held across an await;
            // ConfigureAwait(false) avoids resuming on the captured context.
            return await _synchronizationTask.ConfigureAwait(false);
        }

        private void ConnectivityService_ConnectivityChanged(object sender, bool isConnected)
        {
            if (isConnected)
            {
                // Deliberately not awaited; the result is reported only through logs and
                // SynchronizationCompletedMessage.
                SynchronizeDataIfNeededAsync();
            }
        }

        private async Task<bool> SynchronizeData()
        {
            // When offline, returns false without opening the database and without publishing the
            // completed message.
            if (!_connectivityService.IsConnected)
            {
                _logger.Error("SynchronizationManager no connection, aborting synchronization");

                return false;
            }

            try
            {
                // One context serves the whole run, shared by every provider's prepare and
                // finalize calls, and is disposed when the run ends.
                using (var databaseContext = _databaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    foreach (var syncRequestProvider in _syncRequestProviders)
                    {
                        // Find all the endpoint definitions for the pending synchronization requests using the database context
                        var synchronizationRequests =
                            await syncRequestProvider.PrepareRequests(databaseContext);

                        _logger.Debug($"SynchronizationManager {synchronizationRequests.Count} request to synchronize");

                        // Providers with nothing pending are neither sent nor finalized, so their
                        // local state stays untouched.
                        if (synchronizationRequests.Count > 0)
                        {
                            // Invoke the service endpoints with the synchronization requests
                            await ProcessSynchronizationRequests(synchronizationRequests);

                            // Fixup pending requests for the synchronization
                            await syncRequestProvider.FinalizeSynchronizationRequests(databaseContext);
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception from preparing, sending (including SynchronizationException) or
                // finalizing ends the run here. Remaining providers are skipped and no completed
                // message is published.
                _logger.Error(e.ToString());
                return false;
            }

            // Reached only when every provider has either had nothing to send or been sent and
            // finalized.
            _messenger.Publish(new SynchronizationCompletedMessage(this));
            return true;
        }

        /// <summary>
        /// Sends one provider's requests in order over a single rest client created for this batch,
        /// using the base address of the current configuration. The first request whose final
        /// response is a failure other than 409 Conflict throws and ends the batch.
        /// </summary>
        private async Task ProcessSynchronizationRequests(
            IEnumerable<IEndpointDefinition> synchronizationRequests)
        {
            var tokenSource = new CancellationTokenSource();

            // The cancellation token source is local to this call, so no outside code holds a
            // handle to cancel these requests.
            using (var restClient = _restClientFactory.CreateRestClient(_configurationService.GetCurrentConfiguration().BaseWebApiAddress, tokenSource.Token))
            {
                foreach (var request in synchronizationRequests)
                {
                    // Populate the headers information for the request
                    PopulateHeaders(_headersProviderService, request);

                    _logger.Debug($"SynchronizationManager proccessing {request.Endpoint} request with parameters {request}");
                    Data.Impl.Rest.Response response = null;
                    try
                    {
                        // A RestSecurityException triggers one token refresh through the same
                        // client. If the refresh succeeds, the headers are populated again so the
                        // new secured header replaces the old one, and the request is retried
                        // once. An exception from the retry propagates to SynchronizeData.
                        response = await restClient.ExecuteRequestAsync(request);
                    }
                    catch (RestSecurityException e)
                    {
                        _logger.Warning("SynchronizationManager Request failed. Access denied. Error: {0}", e);
                        var refreshTokenResult = await _tokenRefreshService.ExpressAuthenticationRefresh(restClient);
                        if (refreshTokenResult.Succeed)
                        {
                            // Refresh the headers
                            PopulateHeaders(_headersProviderService, request);

                            _logger.Information("SynchronizationManager Refresh token request succeed, retrying previous request");
                            response = await restClient.ExecuteRequestAsync(request);
                        }
                        else
                        {
                            // When the refresh fails, a 401 failure is built so the check below
                            // throws. RefreshTokenFailedMessage is published first so other parts
                            // of the app can react.
                            response = new Data.Impl.Rest.Response
                            {
                                Succeed = false,
                                Error = new Data.Impl.Rest.Error()
                                {
                                    Message = e.Message,
                                    HttpStatusCode = HttpStatusCode.Unauthorized
                                }
                            };

                            _messenger.Publish(new RefreshTokenFailedMessage(this, true));

                        }
                    }

                    _logger.Debug($"SynchronizationManager finishing {request.Endpoint} request with parameters {request.Endpoint} with result {response.Succeed}");

                    // If all attempt failed throw an exception to exit the main synchronization loop
                    if (!response.Succeed)
                    {
                        // A 409 Conflict counts as accepted, so the loop continues and the
                        // provider is later finalized. Any other failure throws, including one
                        // with a null Error, because null is not equal to Conflict.
                        if (response.Error?.HttpStatusCode != HttpStatusCode.Conflict)
                        {
                            throw new SynchronizationException(
                                $"Synchronization http request not succeed with error: {response.Error}");
                        }
                    }

                    response = null;
                }
            }
        }

        /// <summary>
        /// Populates the headers.
        /// </summary>
        /// <param name="headersProviderService">
        /// The headers provider service.
        /// </param>
        /// <param name="request">
        /// The request.
        /// </param>
        protected void PopulateHeaders(IHeadersProviderService headersProviderService, IEndpointDefinition request)
        {
            // Creates the header dictionary when the request has none. The indexer assignments
            // below overwrite existing keys, so calling this again before a retry replaces stale
            // values instead of adding duplicates.
            if (request.Headers == null)
            {
                request.Headers = new Dictionary<string, string>();
            }

            var deviceIdHeader = headersProviderService.GetDeviceIdHeader();
            var securedHeader = headersProviderService.GetSecuredHeader();
            var userAgentHeaders = headersProviderService.GetUserAgentHeaders();
            request.Headers[deviceIdHeader.Key] = deviceIdHeader.Value;

            foreach (var header in userAgentHeaders)
            {
                request.Headers[header.Key] = header.Value;
            }

            // The secured header is set only when its value is non-null. With a null value, any
            // earlier entry under that key is left in place.
            if (securedHeader.Value != null)
            {
                request.Headers[securedHeader.Key] = securedHeader.Value;
            }
        }

        /// <summary>
        /// Same trigger path as a connectivity change: the run is started and not awaited.
        /// </summary>
        private void NeedSynchronizationMessageHandler(NeedSynchronizationMessage obj)
        {
            SynchronizeDataIfNeededAsync();
        }
    }
}
