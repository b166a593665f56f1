/*
 * Keeps cached backend data fresh with a background polling loop. Start creates a cancellation
 * source and its own data context, builds the update executors over that context, and launches
 * Process without awaiting it. Process runs all executors in parallel, waits
 * AppConstants.TimeIntervalBetweenUpdates and repeats until the token is cancelled or cleared.
 * Cancel tears down the current run's token, context and executors so that Start can build a fresh
 * run, while Stop also sets a flag that blocks every later Start.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Plugin.Messenger;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.Messages;
using Express.Services.Data.CacheUpdateHelper.UpdateExecutors;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Serilog;
using Express.Configuration;
using System.Linq;

namespace Express.Services.Data.CacheUpdateHelper
{
    public class CacheUpdateHelperService : ICacheUpdateHelperService, IValidDataContextUsageEvidence
    {
        public CacheUpdateHelperService(
            IDataContextManager dataContextManager,
            ICacheValidationService cacheValidationService,
            IAccountService accountService,
            IMvxMessenger messengerService,
            ILogger logger)
        {
            _dataContextManager = dataContextManager;
            _cacheValidationService = cacheValidationService;
            _accountService = accountService;
            _messengerService = messengerService;
            _logger = logger;
        }

        public void Start()
        {
            // Once Stop has been called, Start does nothing.
            if (_stopped)
            {
                _logger.Warning("Cant start CacheUpdateHelperService as it is already force stopped");
                return;
            }

            // A non-null token means a loop is running; Cancel sets it back to null.
            if (_cancellationToken != null)
            {
                _logger.Warning("Cant start CacheUpdateHelperService as it is already working");
                return;
            }

            _cancellationToken = new CancellationTokenSource();
            // Each run gets a new context that is created with this run's token.
            _dataContext = _dataContextManager.CreateDataContext(_cancellationToken);
            _dataContext.SetValidDataContextUsageEvidence(this);

            // All executors share the one context; those given the account service skip their work
            // while no user is authenticated.
            _requestUpdateExecutors = new List<RequestUpdateExecutor>
            {
                new GetPersonalInformationQueryUpdateExecutor(_cacheValidationService, _dataContext, _accountService),
                new GetProfileSectionsQueryUpdateExecutor(_cacheValidationService, _dataContext, _accountService),
                new GetDatesAvailableQueryUpdateExecutor(_cacheValidationService, _dataContext, _accountService),
                new GetPayStatementYearsQueryUpdateExecutor(_cacheValidationService, _dataContext, _accountService),
                new GetTrackedJobsQueryUpdateExecutor(_cacheValidationService, _dataContext),
                new GetNotificationsQueryUpdateExecutor(_cacheValidationService, _dataContext),
                new GetMyJobsQueryUpdateExecutor(_cacheValidationService, _dataContext, _accountService),
                new GetCountriesAndStatesQueryUpdateExecutor(_cacheValidationService, _dataContext),
            };

            // Not awaited, so Start returns at once; Process catches its own exceptions.
            Process();
        }

        private void Cancel()
        {
            if (_cancellationToken != null && !_cancellationToken.IsCancellationRequested)
            {
                _cancellationToken.Cancel();
            }

            // Clearing the token ends the loop condition in Process and lets the next Start pass
            // its guard.
            _cancellationToken = null;

            _dataContext = null;

            _requestUpdateExecutors?.Clear();
        }

        private async Task Process()
        {
            try
            {
                while (_cancellationToken != null && !_cancellationToken.IsCancellationRequested)
                {
                    // Waits for every executor; if any throws, the exception surfaces here and
                    // leaves the loop for the catch block.
                    await Task.WhenAll(_requestUpdateExecutors.Select(r => r.UpdateIfNeeded()));

                    // The delay is not given the token, so a Stop during the wait ends the loop
                    // only after the interval elapses.
                    await Task.Delay(AppConstants.TimeIntervalBetweenUpdates);
                }
            }
            catch (Exception e)
            {
                _logger.Error($"CacheUpdateHelperService {e}");
                if (e is RefreshTokenInvalidException)
                {
                    // An invalid refresh token is reported to subscribers before the restart
                    // decision is made.
                    _messengerService.Publish(new RefreshTokenFailedMessage(this, true));
                }
                // Only these two exception types restart the loop, and only when not stopped; any
                // other error is logged and the loop is cleared so a later Start can run again.
                if (!_stopped && (e is TaskCanceledException || e is RefreshTokenInvalidException))
                {
                    Cancel();
                    await Task.Delay(1000);
                    // Start refuses when Stop was called during the one-second delay.
                    Start();
                }
                else
                {
                    Cancel();
                }
            }
        }

        public void Stop()
        {
            // Set before Cancel, so any restart attempted after this point is refused.
            _stopped = true;
            Cancel();
        }

        private readonly IMvxMessenger _messengerService;
        private readonly ICacheValidationService _cacheValidationService;
        private readonly IDataContextManager _dataContextManager;
        private readonly IAccountService _accountService;
        private readonly ILogger _logger;

        /// <summary>
        /// Per-run state: created by Start and reset by Cancel.
        /// </summary>
        private IDataContext _dataContext;
        private IList<RequestUpdateExecutor> _requestUpdateExecutors;
        private CancellationTokenSource _cancellationToken;
        private bool _stopped;
    }
}
