/*
 * Decides when to fetch sweepstake data and which handler strategy processes it. A scheduled
 * campaign time in settings sends runs through the campaign strategy once that time has passed,
 * then rearms the timer for the remaining span. Without a schedule, the first-for-day strategy
 * runs when the stored date string differs from today's. Runs start from Start, UpdateAsync or an
 * UpdateSweepstakeMessage, and are skipped while the device-auth view is visible or maintenance
 * mode is on. A static first-launch flag holds back timer arming until ExitFromFirstLaunchCounting
 * clears it.
 */
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Messages;
using Express.Services.Data.Impl.Rest;
using Express.Services.Strategies.Sweepstake;
using Express.Utils;
using Express.Utils.Interfaces;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Threading.Tasks;

namespace Express.Services
{
    public class SweepstakeService : ISweepstakeService, IValidDataContextUsageEvidence
    {
        private ITimer _timer;
        private readonly ISettingsService _settingsService;
        private readonly IDataContext _dataContext;
        private readonly ILogger _logger;
        private readonly IMvxMessenger _messenger;
        private readonly IMaintenanceService _maintenanceService;
        private MvxSubscriptionToken _updateSweepstakeToken;
        private ISweepstakeHandlerStrategy _partOfCampaignHandlerStrategy;
        private ISweepstakeHandlerStrategy _firstForDayHandlerStrategy;

        /// <summary>
        /// Set by the first Start and not cleared here; UpdateAsync does nothing until it is set.
        /// </summary>
        internal bool _isRunning;

        public SweepstakeService(
            ISettingsService settingsService,
            IDataContext dataContext,
            ILogger logger,
            IMvxMessenger messenger,
            IMaintenanceService maintenanceService)
        {
            _settingsService = settingsService;
            _dataContext = dataContext;
            _logger = logger;
            _messenger = messenger;
            _maintenanceService = maintenanceService;

            _dataContext.SetValidDataContextUsageEvidence(this);

            RegisterMessages();
            // The timer has to be created before the strategies, because both strategies receive
            // _timer in their constructors and would otherwise get null.
            ConfigureTimer();
            ConfigureSweepstakesStrategies();
        }

        private void RegisterMessages()
        {
            // Update messages run on the main thread and call Run directly, without the _isRunning
            // check that UpdateAsync makes. The token is kept in a field for the life of the
            // service.
            _updateSweepstakeToken = _messenger.SubscribeOnMainThread<UpdateSweepstakeMessage>(async message => await OnUpdate(message));
        }

        private void ConfigureTimer()
        {
            _timer = new Timer(async () => await TimerHandler());
        }

        private void ConfigureSweepstakesStrategies()
        {
            _partOfCampaignHandlerStrategy = new PartOfCampaignStrategy(_timer, _logger, _settingsService, _messenger);
            _firstForDayHandlerStrategy = new FirstForDayStrategy(_timer, _logger, _settingsService, _messenger);
        }

        private async Task TimerHandler()
        {
            // A timer firing is always handed to the campaign strategy, never to the first-for-day
            // one.
            var sweepstakeResponse = await _dataContext.SweepstakeDataService.GetSweepstake(CachedRequestMode.Auto);

            _partOfCampaignHandlerStrategy.HandleSweepstakeData(sweepstakeResponse);
        }

        private bool BlockSweepstake()
        {
            var isVisibleDeviceAuth = StaticSettings.DeviceAuthViewIsVisible;
            var isInMaintenanceMode = _maintenanceService.IsInMaintenanceMode;

            return isVisibleDeviceAuth || isInMaintenanceMode;
        }

        public void ExitFromFirstLaunchCounting()
        {
            // Acts only during the first-launch phase. The flag is cleared before
            // RestartTimerAndWait, because that method returns early while the flag is still set.
            if(!StaticSettings.SweepstakeTimerRunInFirstLaunch)
            {
                return;
            }

            StaticSettings.SweepstakeTimerRunInFirstLaunch = false;
            RestartTimerAndWait();
        }

        public async Task Start()
        {
            if(_isRunning)
            {
                return;
            }

            // The flag is set before awaiting Run, so a second Start made during the first run
            // returns at once.
            _isRunning = true;
            await Run();
        }

        public async Task UpdateAsync()
        {
            if (!_isRunning)
            {
                return;
            }

            // While the first-launch flag is set, updates go straight to the campaign strategy,
            // skipping the block checks, the schedule test and the first-for-day path.
            if (InvokedAfterFirstLaunch())
            {
                await HandleSweepstakeAsPartOfCampaign();
                return;
            }   

            await Run();
        }

        private async Task OnUpdate(UpdateSweepstakeMessage message)
        {
            await Run();
        }

        public void Stop()
        {
            // Only ends the timer; _isRunning is left as it is.
            _timer.End();
        }

        private async Task Run()
        {
            if(BlockSweepstake())
            {
                return;
            }

            // A non-blank scheduled time selects the campaign path even if it cannot be parsed. In
            // that case nothing is handled and no timer is armed.
            if (RunIsAPartOfCampaign())
            {
                if(HandleSweepstakeIfTimeReached())
                {
                    await HandleSweepstakeAsPartOfCampaign();
                }

                // Rearms the timer from the stored schedule whether or not the campaign was
                // handled in this run.
                RestartTimerAndWait();
            }
            else if (RunIfFirstRunForDay())
            {
                await HandleSweepstakeAsFirstForDay();
            }
        }

        private async Task HandleSweepstakeAsFirstForDay()
        {
            var sweepstakeResponse = await _dataContext.SweepstakeDataService.GetSweepstake(CachedRequestMode.Auto);

            _firstForDayHandlerStrategy.HandleSweepstakeData(sweepstakeResponse);
        }

        private async Task HandleSweepstakeAsPartOfCampaign()
        {
            var sweepstakeResponse = await _dataContext.SweepstakeDataService.GetSweepstake(CachedRequestMode.Auto);

            _partOfCampaignHandlerStrategy.HandleSweepstakeData(sweepstakeResponse);
        }

        private bool RunIfFirstRunForDay()
        {
            var lastSweepstakeRun = _settingsService.LastDayMonthYearRunSweepstake;
            var todayDayMonthYear = DateTime.UtcNow.ToString("d");  //https://stackoverflow.com/questions/22038202/how-to-return-i-o-format-date-m-d-yyyy-in-c-sharp

            // Today's string uses the current culture's short date pattern, so it matches the
            // stored value only if that value was written under the same culture. The comparison
            // ignores case.
            if (todayDayMonthYear.Equals(lastSweepstakeRun, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Recording today before returning true makes every later call on the same day return
            // false, even if the handling that follows fails.
            _settingsService.LastDayMonthYearRunSweepstake = todayDayMonthYear;
            return true;
        }

        private bool RunIsAPartOfCampaign()
        {
            if (string.IsNullOrWhiteSpace(_settingsService.NextSweepstakeScheduledTime))
            {
                return false;
            }

            return true;
        }

        private bool HandleSweepstakeIfTimeReached()
        {
            string nextSweepstakeScheduledTimeString = _settingsService.NextSweepstakeScheduledTime;
            DateTime now = DateTime.UtcNow;

            // A scheduled time that cannot be parsed counts as not reached.
            if (!DateTime.TryParse(nextSweepstakeScheduledTimeString, out var scheduledTime))
            {
                return false;
            }

            // The test is strictly after, so at exactly the scheduled instant the time is not yet
            // reached. DateTime comparison ignores Kind, so the parsed value is compared with the
            // UTC ticks as they are.
            if (now > scheduledTime)
            {
                return true;
            }

            return false;
        }

        private void RestartTimerAndWait()
        {
            if(StaticSettings.SweepstakeTimerRunInFirstLaunch)
            {
                return;
            }

            if (!DateTime.TryParse(_settingsService.NextSweepstakeScheduledTime, out var scheduledDate))
            {
                // Cannot parse - silently skip run
                return;
            }

            var now = DateTime.UtcNow;
            // For example, a schedule of 10:30 with now at 10:00 UTC gives a 30-minute span, which
            // is passed to the timer.
            var timeSpan = scheduledDate - now;

            // A scheduled time already reached or passed leaves the timer unarmed and only logs
            // the zero or negative span.
            if (timeSpan.TotalMilliseconds <= 0)
            {
                _logger.Error("{0}, unable to set timer period to: {1}", GetType(), timeSpan.TotalMilliseconds);
                return;
            }

            _timer.Start(timeSpan);
        }

        private bool InvokedAfterFirstLaunch()
        {
            // Returns the first-launch flag itself, so it is true during the first-launch phase.
            return StaticSettings.SweepstakeTimerRunInFirstLaunch;
        }
    }
}
