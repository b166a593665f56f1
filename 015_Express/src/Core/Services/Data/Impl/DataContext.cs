/*
 * Hands out data services that share one cancellation scope. Each service property goes through
 * GetService. On first access it resolves the service from the MvvmCross IoC container, gives it
 * the current cancellation token and a callback, and caches it by interface name. The callback
 * records each running operation in the running tasks cache. CancelRunningOperationsAsync uses
 * that cache: it cancels the token, waits for the cache to report empty, then hands a fresh token
 * to every cached service. SetValidDataContextUsageEvidence should be called before the first
 * service is read, because evidence is copied into a service only when that service is created.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Services.Data;
using Express.Services.Data.Impl;
using Express.Services.Data.Impl.Rest;
using MvvmCross;
using Serilog;

namespace Express.Core.Services.Data.Impl
{
    public class DataContext : IDataContext, IDisposable
    {
        private readonly IRunningTasksCache _runningTasksCache;
        private readonly ILogger _logger;
        /// <summary>
        /// Cache of created services, keyed by the full name of the service interface, so each
        /// interface gets one instance for this context.
        /// </summary>
        private readonly IDictionary<string, ICancellableDataService> _services;
        /// <summary>
        /// Stays null until SetValidDataContextUsageEvidence is called. While it is null,
        /// GetService logs an error but still returns services.
        /// </summary>
        private IValidDataContextUsageEvidence _validDataContextUsageEvidence;

        /// <summary>
        /// Replaced by a new source after each cancellation, so the token handed out changes over
        /// time.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public DataContext(IRunningTasksCache runningTasksCache, ILogger logger)
        {
            _logger = logger;
            _runningTasksCache = runningTasksCache;
            _services = new Dictionary<string, ICancellableDataService>();
        }

        /// <summary>
        /// Replaces the source created by the field initializer with the caller's source, so the
        /// caller controls when cancellation happens.
        /// </summary>
        public DataContext(IRunningTasksCache runningTasksCache, ILogger logger, CancellationTokenSource cancellationTokenSource) : this(runningTasksCache, logger)
        {
            // For testing purpose
            _cancellationTokenSource = cancellationTokenSource;
        }

        /// <summary>
        /// If the IoC container returns an object that is not a TValue, the as cast yields null and
        /// setting CancellationToken throws NullReferenceException.
        /// </summary>
        private TAbstract InitializeServiceWithToken<TAbstract, TValue>() where TAbstract : class where TValue : class, ICancellableDataService, TAbstract
        {
            var service = Mvx.IoCProvider.Resolve<TAbstract>() as TValue;
            service.CancellationToken = CancellationToken;
            // Without this callback, the service's operations would not be recorded in the running
            // tasks cache, and CancelRunningOperationsAsync could not wait for them.
            service.OperationExecutedCallback = OnOperationExecuted;

            return service;
        }

        /// <summary>
        /// For example, the first read of ProfileService creates the service and stores it under
        /// typeof(IProfileService).FullName. Every later read returns that same instance.
        /// </summary>
        private TAbstract GetService<TAbstract, TValue>() where TAbstract : class where TValue : class, ICancellableDataService, TAbstract
        {
            // Only logs when evidence is missing. It never throws, so execution always continues.
            ValidateDataContextUsage();

            var serviceType = typeof(TAbstract).FullName;

            var cancellableDataService = _services.ContainsKey(serviceType)
                ? _services[serviceType]
                : null;

            if (cancellableDataService == null)
            {
                cancellableDataService = InitializeServiceWithToken<TAbstract, TValue>() as ICancellableDataService;
                ((DataServiceBase)cancellableDataService).ValidDataContextUsageEvidence = _validDataContextUsageEvidence;
                _services.Add(serviceType, cancellableDataService);
            }

            return cancellableDataService as TAbstract;
        }

        /// <summary>
        /// Reports a missing evidence object through the logger instead of an exception.
        /// </summary>
        private void ValidateDataContextUsage()
        {
            if (_validDataContextUsageEvidence != null)
            {
                return;
            }
            var exceptionText = "Missing ValidDataContextUsageEvidence. Looks like you are trying to resolve IDataContext outside ViewModels.";
            _logger.Error(exceptionText);
        }

        /// <summary>
        /// Reads the current source every time, so callers get the new token after a cancellation
        /// and restart.
        /// </summary>
        public CancellationToken CancellationToken => _cancellationTokenSource.Token;

        /// <summary>
        /// The order matters. Cancel first so running operations see the request, wait until the
        /// cache is empty, and only then install a new token. Installing it earlier would let new
        /// work start under a token that has not been cancelled.
        /// </summary>
        public async Task CancelRunningOperationsAsync()
        {
            _logger.Debug("DataContext tasks cancellation requested.");
            _cancellationTokenSource.Cancel();

            await _runningTasksCache.WhenEmpty();
            _logger.Debug("DataContext tasks canceled.");

            // A cancelled source cannot be reset, so a new one is created for work that starts
            // after the cancellation.
            _cancellationTokenSource = new CancellationTokenSource();

            // Services already cached keep the old, cancelled token until it is replaced here.
            // Services created later read the new token through the CancellationToken property.
            foreach (var key in _services.Values)
            {
                key.CancellationToken = CancellationToken;
            }
            _logger.Debug("DataContext tasks restarted.");
        }

        private void OnOperationExecuted(RunningTask task)
        {
            _runningTasksCache.AddTask(task);
        }

        /// <summary>
        /// Cancels the token and empties the cache. A service requested after this call is created
        /// again but receives the already-cancelled token.
        /// </summary>
        public void Dispose()
        {
            _cancellationTokenSource.Cancel();
            _services.Clear();
        }

        public void SetValidDataContextUsageEvidence(IValidDataContextUsageEvidence evidence)
        {
            _validDataContextUsageEvidence = evidence;
        }

        /// <summary>
        /// Each service property below is lazy: the first read resolves and wires the service, and
        /// later reads return the cached instance.
        /// </summary>
        public IAuthenticationService AuthenticationService => GetService<IAuthenticationService, AuthenticationService>();

        public IGeoLocationService GeoLocationService => GetService<IGeoLocationService, GeoLocationService>();

        public IKeywordsService KeywordsService => GetService<IKeywordsService, KeywordsService>();

        public ILookupService LookupService => GetService<ILookupService, LookupService>();

        public IOfficesService OfficesService => GetService<IOfficesService, OfficesService>();

        public IProfileService ProfileService => GetService<IProfileService, ProfileService>();

        public ISendPushNotificationTokenService PushNotificationTokenService => GetService<ISendPushNotificationTokenService, SendPushNotificationTokenService>();
        public IStatementsService StatementsService => GetService<IStatementsService, StatementsService>();

        public ITimeCardService TimeCardService => GetService<ITimeCardService, TimeCardService>();
        public ITimesheetService TimesheetService => GetService<ITimesheetService, TimesheetService>();

        public IJobsService JobsService => GetService<IJobsService, JobsService>();

        public IMyJobsService MyJobsService => GetService<IMyJobsService, MyJobsService>();

        public IMessagesService MessagesService => GetService<IMessagesService, MessagesService>();

        public IWebSettingsService WebSettingsService => GetService<IWebSettingsService, WebSettingsService>();
        public ISweepstakeDataService SweepstakeDataService => GetService<ISweepstakeDataService, SweepstakeDataService>();
    }
}
