/*
 * Base for data services that run REST requests on behalf of callers. Most Execute methods log
 * when usage evidence is missing, check the cancellation token and copy the service's dependencies
 * onto the request with InitializeRequest. They then start the request and report the running task
 * through OperationExecutedCallback before awaiting it. The cached and plain paths first run data
 * synchronization and mark the request to process offline when it fails. Except in the maintenance
 * call, security exceptions are rethrown, while all other exceptions are logged and turned into
 * failed responses.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Queries;
using Express.Services.Support;
using Express.Services.Synchronization;
using MvvmCross;
using Serilog;

namespace Express.Services.Data.Impl.Rest
{
    public abstract class DataServiceBase : ICancellableDataService
    {
        // Cross cutting concern services        
        protected IHeadersProviderService HeadersProviderService { get; }
        
        protected ITokenRefreshService TokenRefreshService { get; }

        protected ISecureStoreService SecureStoreService { get; }

        protected ISynchronizationService SynchronizationService { get; }

        protected ISerializer Serializer { get; }

        protected IDatabaseContextFactory DatabaseContextFactory { get; }

        protected IConfigurationService ConfigurationService { get; }

        protected IRestClientFactory RestClientFactory { get; }

        protected IConnectivityService ConnectivityService { get; }

        protected ILogger Logger { get; }

        protected IFileCache FileCache { get; }

        /// <summary>
        /// Set from outside. When it is null, ValidateDataContextUsage logs an error but the
        /// request still runs.
        /// </summary>
        public IValidDataContextUsageEvidence ValidDataContextUsageEvidence { get; set; }

        /// <summary>
        /// Checked before each request starts and copied onto every request, which hands it to the
        /// REST client it creates.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        /// <summary>
        /// Invoked with each started task. The cached path also passes the request key, which is
        /// what the running-task lookup in ExecuteCachedRequestAsync matches on.
        /// </summary>
        public Action<RunningTask> OperationExecutedCallback { get; set; }

        protected DataServiceBase(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache)
        {
            // The synchronization service is resolved from the MvvmCross container rather than
            // injected, so it has to be registered before any data service is constructed.
            SynchronizationService = Mvx.IoCProvider.Resolve<ISynchronizationService>();
            HeadersProviderService = headersProviderService;
            TokenRefreshService = tokenRefreshService;
            SecureStoreService = secureStoreService;
            Serializer = serializer;
            DatabaseContextFactory = databaseContextFactory;
            ConfigurationService = configurationService;
            ConnectivityService = connectivityService;
            RestClientFactory = restClientFactory;
            Logger = logger;
            FileCache = fileCache;
        }

        /// <summary>
        /// Fetches a file-backed request. No synchronization runs here, and a null mode means
        /// CachedFileRequestMode.CachedIfExists.
        /// </summary>
        protected async Task<Response<StorageFileInfo>> ExecuteCachedFileRequestAsync(CachedFileRequest request, CachedFileRequestMode requestMode = null)
        {
            try
            {
                ValidateDataContextUsage();
                CancellationToken.ThrowIfCancellationRequested();
                InitializeRequest(request);
                var requestTask = request.GetDataAsync(requestMode ?? CachedFileRequestMode.CachedIfExists);
                OperationExecutedCallback?.Invoke(new RunningTask(requestTask));

                return await requestTask.ConfigureAwait(false);
            }
            catch (RestSecurityException)
            {
                // Security failures are rethrown untouched. The catches below turn other failures,
                // including cancellation from the token check, into failed responses.
                throw;
            }
            catch (RestException ex)
            {
                // A RestException keeps its HTTP status in the returned Error, whereas the generic
                // catch below records only the message.
                Logger.Error(ex.Message);
                return new Response<StorageFileInfo>
                {
                    Error = new Error { Message = ex.Message, HttpStatusCode = ex.HttpStatusCode },
                    Succeed = false
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new Response<StorageFileInfo>
                {
                    Error = new Error { Message = ex.Message },
                    Succeed = false
                };
            }
        }

        /// <summary>
        /// Runs a cached request, sharing an already running task for the same key instead of
        /// starting a second fetch.
        /// </summary>
        protected virtual async Task<Response<TResult>> ExecuteCachedRequestAsync<TResult>(CachedRequest<TResult> request, CachedRequestMode requestMode = CachedRequestMode.Auto)
        {
            try
            {
                ValidateDataContextUsage();
                // Synchronization runs before anything else, and ConfigureAwait(true) resumes on
                // the captured context. A failed sync sets ProcessOffline on the request.
                var synchronized = await SynchronizationService.SynchronizeDataIfNeededAsync().ConfigureAwait(true);
                CancellationToken.ThrowIfCancellationRequested();
                // we don't want request to process when we already failed synchro
                request.ProcessOffline = !synchronized;
                InitializeRequest(request);

                Task<Response<TResult>> requestTask;
                // Finds a running task whose RequestKey equals this request's key; null entries in
                // the list are skipped by the ?. check.
                var runningRequestTask = Mvx.IoCProvider
                    .Resolve<IRunningTasksCache>().RunningTasks
                    .FirstOrDefault(t => t?.RequestKey == request.CachedRequestKey);

                // The task is reused only if its result type matches. In that case requestMode is
                // ignored and the caller gets whatever the earlier call produces; for example, two
                // callers asking for the same key while the first fetch runs both await one task.
                if (runningRequestTask != null && runningRequestTask.Task is Task<Response<TResult>> resultTask)
                {
                    requestTask = resultTask;
                }
                else
                {
                    requestTask = request.GetDataAsync(requestMode);
                    // The new task is published together with its key so that later calls can find
                    // and share it.
                    this.OperationExecutedCallback?.Invoke(new RunningTask(requestTask, request.CachedRequestKey));
                }
                return await requestTask.ConfigureAwait(false);
            }
            catch (RestSecurityException)
            {
                throw;
            }
            catch (RestException ex)
            {
                Logger.Error(ex.Message);
                return new Response<TResult>
                {
                    Error = new Error { Message = ex.Message, HttpStatusCode = ex.HttpStatusCode },
                    Succeed = false
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new Response<TResult>
                {
                    Error = new Error { Message = ex.Message },
                    Succeed = false
                };
            }
        }

        /// <summary>
        /// Fetches maintenance settings with no synchronization, no cancellation check and
        /// ProcessOffline forced to false. There is no catch, so every exception reaches the
        /// caller.
        /// </summary>
        public async Task<Response<IMaintenanceSettingsResponse>> ExecuteRequestForMaintenanceDataAsync(GetMaintenanaceSettingsQuery request)
        {
            ValidateDataContextUsage();
            request.ProcessOffline = false;
            InitializeRequest<IMaintenanceSettingsResponse>(request);

            var requestTask = request.GetDataAsync();
            OperationExecutedCallback?.Invoke(new RunningTask(requestTask));

            return await requestTask.ConfigureAwait(false);
        }


        /// <summary>
        /// Plain typed request with the same synchronization, offline flag and error mapping as the
        /// cached path, but no task sharing.
        /// </summary>
        protected virtual async Task<Response<TResult>> ExecuteRequestAsync<TResult>(Request<TResult> request)
        {
            try
            {
                ValidateDataContextUsage();
                var synchronized = await SynchronizationService.SynchronizeDataIfNeededAsync().ConfigureAwait(true);
                CancellationToken.ThrowIfCancellationRequested();
                // we don't want request to process when we already failed synchro
                request.ProcessOffline = !synchronized;
                InitializeRequest(request);

                var requestTask = request.GetDataAsync();
                OperationExecutedCallback?.Invoke(new RunningTask(requestTask));

                return await requestTask.ConfigureAwait(false);
            }
            catch (RestSecurityException)
            {
                throw;
            }
            catch (RestException ex)
            {
                Logger.Error(ex.Message);
                return new Response<TResult>
                {
                    Error = new Error { Message = ex.Message, HttpStatusCode = ex.HttpStatusCode },
                    Succeed = false
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new Response<TResult>
                {
                    Error = new Error { Message = ex.Message },
                    Succeed = false
                };
            }
        }

        /// <summary>
        /// Untyped counterpart of the typed overload, returning a Response that has no value.
        /// </summary>
        protected async Task<Response> ExecuteRequestAsync(Request request)
        {
            try
            {
                ValidateDataContextUsage();
                var synchronized = await SynchronizationService.SynchronizeDataIfNeededAsync().ConfigureAwait(true);
                CancellationToken.ThrowIfCancellationRequested();
                // we don't want request to process when we already failed synchro
                request.ProcessOffline = !synchronized;
                InitializeRequest(request);

                var requestTask = request.GetDataAsync();
                OperationExecutedCallback?.Invoke(new RunningTask(requestTask));

                return await requestTask.ConfigureAwait(false);
            }
            catch (RestSecurityException)
            {
                throw;
            }
            catch (RestException ex)
            {
                Logger.Error(ex.Message);
                return new Response
                {
                    Error = new Error { Message = ex.Message, HttpStatusCode = ex.HttpStatusCode },
                    Succeed = false
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
                return new Response
                {
                    Error = new Error { Message = ex.Message },
                    Succeed = false
                };
            }
        }

        /// <summary>
        /// Only logs when the evidence is missing and never throws, so the calling Execute method
        /// carries on.
        /// </summary>
        private void ValidateDataContextUsage()
        {
            if (ValidDataContextUsageEvidence != null) return;

            var exMessage =
                $"Missing {nameof(ValidDataContextUsageEvidence)}. " +
                $"Looks like you are trying to resolve DataService outside IDataContext. That is wrong " +
                $"as IDataContext is responsible for creating/handling errors and canceling each service which " +
                $"performs any network requests. ";
            Logger.Error(exMessage);
        }

        /// <summary>
        /// Copies the shared services and the cancellation token onto a request. This has to happen
        /// before GetDataAsync, because the request uses the factory, logger and token while
        /// executing.
        /// </summary>
        protected void InitializeRequest<TResult>(Request<TResult> request)
        {
            request.HeadersProviderService = this.HeadersProviderService;
            request.TokenRefreshService = this.TokenRefreshService;
            request.Serializer = Serializer;
            request.DatabaseContextFactory = DatabaseContextFactory;
            request.ConfigurationService = ConfigurationService;
            request.RestClientFactory = RestClientFactory;
            request.ConnectivityService = ConnectivityService;
            request.Logger = Logger;
            request.CancellationToken = CancellationToken;
        }

        private void InitializeRequest(Request request)
        {
            request.HeadersProviderService = this.HeadersProviderService;
            request.TokenRefreshService = this.TokenRefreshService;
            request.Serializer = Serializer;
            request.DatabaseContextFactory = DatabaseContextFactory;
            request.ConfigurationService = ConfigurationService;
            request.RestClientFactory = RestClientFactory;
            request.ConnectivityService = ConnectivityService;
            request.Logger = Logger;
            request.CancellationToken = CancellationToken;
        }

        /// <summary>
        /// File requests get the same services plus the FileCache.
        /// </summary>
        private void InitializeRequest(CachedFileRequest request)
        {
            request.HeadersProviderService = this.HeadersProviderService;
            request.TokenRefreshService = this.TokenRefreshService;
            request.Serializer = Serializer;
            request.DatabaseContextFactory = DatabaseContextFactory;
            request.ConfigurationService = ConfigurationService;
            request.RestClientFactory = RestClientFactory;
            request.ConnectivityService = ConnectivityService;
            request.Logger = Logger;
            request.FileCache = FileCache;
            request.CancellationToken = CancellationToken;
        }
    }
}
