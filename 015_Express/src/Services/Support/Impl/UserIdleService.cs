/*
 * Decides when the user has been idle long enough to need re-authentication. The last activity
 * time is kept in memory and in the key-value store. A single cancellable timer fires
 * MinimalIdleTime after that time and runs OnUserIdleCallback on the main thread, and the
 * callback's result decides whether tracking continues. Once a check finds the idle time exceeded,
 * a flag in the secure store keeps the user inactive across restarts until TrackUserActivity
 * clears it.
 */
namespace Express.Services.Support.Impl
{
    using Express.Core.ViewModels.ControlDialogViewModels;
    using Express.Core.ViewModels.Settings;
    using Express.Extensions;
    using Express.Interfaces;
    using MvvmCross.Base;
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;
    using System;
    using System.Threading.Tasks;
    using Core.Services.Data;
    using Core.Services.Persistence;
    using Express.MobileApi.Dto.Parameters.Settings;
    using Express.Services.Data.Impl.Rest;
    using Express.MobileApi.Dto.Interfaces.Settings;

    public class UserIdleService : IUserIdleService, IValidDataContextUsageEvidence
    {
        private const string LastUserActivityKey = "LastUserActivityKey";
        protected TimeSpan MinimalIdleTime { get; set; } = TimeSpan.FromMinutes(15);
        public Func<Task<bool>> OnUserIdleCallback { get; set; }

        private const string TimerExpiredAuthenticationRequired = "TimerExpiredAuthenticationRequired";

        private readonly IKeyValueStoreService _keyValueStoreService;
        private readonly ISecureStoreService _secureStoreService;
        private readonly IMvxMainThreadDispatcher _mainThreadDispatcher;
        private readonly IDataContext _dataContext;

        /// <summary>
        /// A cancellable one-shot delay that posts the callback to the main thread only if the
        /// delay ran to completion. Calling Dispose, which cancels, before the due time means the
        /// callback never runs.
        /// </summary>
        internal sealed class Timer : System.Threading.CancellationTokenSource, IDisposable
        {
            internal Timer(Action callback, int dueTime, IMvxMainThreadDispatcher mainThreadDispatcher)
            {
                // Task.Delay throws on a negative dueTime other than -1, so the interval passed in
                // must not already be in the past.
                Task.Delay(dueTime, Token).ContinueWith((t, s) =>
                {
                    mainThreadDispatcher.RequestMainThreadAction((Action)s);
                }, callback, System.Threading.CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.Default);
            }

            public void Dispose()
            {
                Cancel();
            }
        }

        private Timer _timer;
        private bool _isUserActive;
        private DateTime _lastActivityTime;
        /// <summary>
        /// Reads the in-memory value first, then the stored string parsed back, then
        /// default(DateTime). A default value makes any later idle check find the time long past,
        /// so a user with no recorded activity counts as idle.
        /// </summary>
        private DateTime LastActivityTime
        {
            get
            {
                if (_lastActivityTime != default(DateTime))
                {
                    return _lastActivityTime;
                }

                if (_keyValueStoreService.TryGetValueForKey(LastUserActivityKey, out string activityTime) && DateTime.TryParse(activityTime, out _lastActivityTime))
                {
                    return _lastActivityTime;
                }

                _lastActivityTime = default;

                return _lastActivityTime;
            }
            set
            {
                // While tracking is off, new times are dropped and no timer starts.
                if (!_isUserActive)
                {
                    return;
                }
                _lastActivityTime = value;
                // The value is normally the current time, so the interval is about
                // MinimalIdleTime, for example 900000 ms for 15 minutes.
                StartIdleTimer(_lastActivityTime.Add(MinimalIdleTime) - DateTime.UtcNow);
            }
        }

        private bool UserWasInactiveMinimalIdleTimeFlag
        {
            get
            {
                // The flag is stored as "True" or "False" from bool.ToString, and a missing entry
                // reads as false.
                return bool.Parse(_secureStoreService.GetString(TimerExpiredAuthenticationRequired) ?? bool.FalseString);
            }
            set
            {
                _secureStoreService.SaveString(TimerExpiredAuthenticationRequired, value.ToString());
            }
        }

        public UserIdleService(IKeyValueStoreService keyValueStoreService,
            IMvxMainThreadDispatcher mainThreadDispatcher,
            IDataContext dataContext,
            ISecureStoreService secureStoreService)
        {
            _keyValueStoreService = keyValueStoreService;
            _mainThreadDispatcher = mainThreadDispatcher;
            _dataContext = dataContext;
            _dataContext.SetValidDataContextUsageEvidence(this);
            _secureStoreService = secureStoreService;

            // Not awaited, so the 15-minute default applies to the check below and stays in use
            // until the settings arrive.
            UpdateMinimalIdleTime();
            SetIsUserActiveByUtsNow();
        }

        public bool UserRequireReauthenticationAfterBeingIdle()
        {
            // Re-evaluates from stored state on each call; a result of true means
            // re-authentication is needed.
            SetIsUserActiveByUtsNow();
            return !_isUserActive;
        }

        private void StartIdleTimer(TimeSpan interval)
        {
            if (_timer != null)
            {
                // Disposing cancels the old timer, so at most one idle callback is pending.
                _timer.Dispose();
                _timer = null;
            }

            if (!_isUserActive)
            {
                return;
            }

            _timer = new Timer(async () => await HandleUserIdle(), (int)interval.TotalMilliseconds, _mainThreadDispatcher);
        }

        private async Task HandleUserIdle()
        {
            // The user is marked inactive before the callback runs, and stays inactive when no
            // callback is set. If the callback returns true, the assignment below restarts the
            // timer from now; if it returns false, the setter ignores the assignment.
            _isUserActive = false;
            if (OnUserIdleCallback != null)
            {
                _isUserActive = await OnUserIdleCallback();
            }
            LastActivityTime = DateTime.UtcNow;
        }

        public void RegisterUserActivity()
        {
            var lastActivityTime = DateTime.UtcNow;
            LastActivityTime = lastActivityTime;
            // When tracking is off, the setter drops the new time, so the previously held time is
            // what gets stored. ToString uses the current culture, the same culture
            // DateTime.TryParse uses when the getter reads the value back.
            _keyValueStoreService.SetValueForKey(LastUserActivityKey, LastActivityTime.ToString());
        }

        public void StopTrackingUserActivity()
        {
            _isUserActive = false;
        }

        public void TrackUserActivity()
        {
            // This must run before LastActivityTime is set, because the setter ignores the new
            // time while the user is inactive and no timer would start.
            _isUserActive = true;
            UserWasInactiveMinimalIdleTimeFlag = false;
            LastActivityTime = DateTime.UtcNow;
        }

        private void SetIsUserActiveByUtsNow()
        {
            // Once set, the flag keeps the user inactive whatever the stored time says, until
            // TrackUserActivity clears it.
            if (UserWasInactiveMinimalIdleTimeFlag)
            {
                _isUserActive = false;
                return;
            }
            // Example: with last activity at 10:00 and a 15-minute idle time, a check at 10:20
            // gives -5 minutes, so the user is idle and the flag is set. A check at 10:10 gives +5
            // minutes and the user stays active.
            if ((LastActivityTime.Add(MinimalIdleTime) - DateTime.UtcNow).TotalMilliseconds < 0)
            {
                UserWasInactiveMinimalIdleTimeFlag = true;
                _isUserActive = false;
            }
            else
            {
                _isUserActive = true;
            }
        }
        
        private async Task UpdateMinimalIdleTime()
        {
            var idleTimeInMinutes = await this.GetMinimalIdleTimeInMinutes();

            MinimalIdleTime = TimeSpan.FromMinutes(idleTimeInMinutes);
        }
        
        public async Task<int> GetMinimalIdleTimeInMinutes()
        {
            var timeToLogoutInMinutesResponse = await _dataContext.WebSettingsService.GetSettingsAsync();
            var settingsResponse = timeToLogoutInMinutesResponse?.Value;
            var timeToLogoutInMinutes = settingsResponse?.GetValue(SettingType.MinimalIdleTimeInterval);
            int.TryParse(timeToLogoutInMinutes, out int idleTime);

            // A missing setting, unparseable text, or a value of zero or less all give 15; "30"
            // gives 30.
            return idleTime <= 0 ? 15 : idleTime;
        }
    }
}
