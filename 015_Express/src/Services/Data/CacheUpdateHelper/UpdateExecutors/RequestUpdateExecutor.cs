/*
 * Base for each cache refresher. UpdateIfNeeded calls the subclass Update only when no backoff is
 * pending and the cache entry for RequestKey is not valid, then adjusts the backoff from the
 * result. After n failures in a row the next n² calls are skipped: 1, then 4, then 9.
 */
using System;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Core.Services.Data;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public abstract class RequestUpdateExecutor
    {
        /// <summary>
        /// Double because it holds the result of Math.Pow.
        /// </summary>
        private double _numberOfUpdatesToSkip;
        private int _failedRequestsInRowCounter;

        public abstract string RequestKey { get; }

        public abstract Task<bool> Update();

        protected ICacheValidationService CacheValidationService { get; private set; }

        protected IDataContext DataContext { get; private set; }

        protected RequestUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext)
        {
            CacheValidationService = cacheValidationService;
            DataContext = dataContext;
        }

        public virtual async Task<bool> UpdateIfNeeded()
        {
            if (!IsUpdateNeeded())
            {
                // Skipped and failed calls both return false, so callers cannot tell them apart.
                return false;
            }

            // An exception from Update propagates without changing either counter.
            var updateSuccessful = await Update();
            if (!updateSuccessful)
            {
                IncreaseNumberOfUpdatesToSkip();
            }
            else
            {
                ResetNumberOfUpdatesToSkip();
            }

            return updateSuccessful;
        }

        private bool IsUpdateNeeded()
        {
            if (_numberOfUpdatesToSkip > 0)
            {
                // Each skipped call uses up one pending skip.
                _numberOfUpdatesToSkip--;
                return false;
            }

            var cacheIsValid = CacheValidationService.CheckIfValid(RequestKey, 60);

            return !cacheIsValid;
        }

        private void ResetNumberOfUpdatesToSkip()
        {
            _numberOfUpdatesToSkip = 0;
            _failedRequestsInRowCounter = 0;
        }

        private void IncreaseNumberOfUpdatesToSkip()
        {
            _failedRequestsInRowCounter++;
            _numberOfUpdatesToSkip = Math.Pow(_failedRequestsInRowCounter, 2);

            // Past AppConstants.MaxUpdateSkipCount the counters reset, so the next call retries
            // and the squares start again from 1.
            if (_numberOfUpdatesToSkip > AppConstants.MaxUpdateSkipCount)
            {
                ResetNumberOfUpdatesToSkip();
            }
        }
    }
}
