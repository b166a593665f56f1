/*
 * Processes a sweepstake response in a fixed order: publish a show message or reset, store the
 * next scheduled time, compute a timer interval, start or reset the timer, then record the date of
 * this run. Subclasses can change the message step and the interval through the two virtual
 * methods. Resetting clears the stored schedule and resets the timer.
 */
using System;
using Express.Extensions;
using Express.Interfaces;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Plugin.Messenger;
using Express.Utils.Interfaces;
using Serilog;

namespace Express.Services.Strategies.Sweepstake
{
    public class SweepstakeHandlerBaseStrategy : ISweepstakeHandlerStrategy
    {
        private readonly ITimer _timer;
        private readonly ILogger _logger;

        protected readonly ISettingsService SettingsService;
        private readonly IMvxMessenger _messenger;

        public SweepstakeHandlerBaseStrategy(
            ITimer timer,
            ILogger logger,
            ISettingsService settingsService,
            IMvxMessenger messenger)
        {
            _timer = timer;
            _logger = logger;

            SettingsService = settingsService;
            _messenger = messenger;
        }

        public void HandleSweepstakeData(Response<ISweepstake> sweepstake)
        {
            // Cleared on every call, before the error check, so only a subclass's interval step
            // can set it back to true.
            StaticSettings.SweepstakeTimerRunInFirstLaunch = false;

            // On an error or a missing value the method logs and returns, leaving the schedule,
            // timer and last-run date untouched.
            if (DtoExtensions.ResponsesContainValue(out var error, sweepstake) == false)
            {
                _logger.Error($"An error occured on getting sweepstake - {error.Message}");
                return;
            }

            SendMessageWithSweepstake(sweepstake.Value);
            // The schedule is saved before the timer step. With a zero HourlyInterval, the current
            // time is stored first and the reset in RunTimerIfNeeded then clears it to empty.
            SaveScheduleNextSweepstake(sweepstake.Value);

            var timerInterval = SetTimerInterval(sweepstake.Value);
            RunTimerIfNeeded(timerInterval);

            UpdateTimeOfLastRun();
        }

        protected virtual void SendMessageWithSweepstake(ISweepstake sweepstake)
        {
            //if sweepstake.IsOn is false this means that campaign should not be visible at all
            //so we need reset service to state which is expected
            if (!sweepstake.IsOn)
            {
                ResetService();
            }
            else
            {
                SendMessageAboutNewPopUpAndBadge(sweepstake);
            }
        }

        private void SendMessageAboutNewPopUpAndBadge(ISweepstake sweepstake)
        {
            var dontShowSweepstakePopUp = SettingsService.DontShowSweepstakePopUp;

            // The pop-up flag is the inverse of the DontShowSweepstakePopUp setting. The
            // badge-only message below carries no Sweepstake.
            var message = new ShowSweepstakeMessage(this)
            {
                Sweepstake = sweepstake,
                ShowPopUp = !dontShowSweepstakePopUp
            };

            _messenger.Publish(message);
        }

        protected void SendMessageAboutNewBadge()
        {
            var message = new ShowSweepstakeMessage(this)
            {
                ShowPopUp = false
            };
            
            _messenger.Publish(message);
        }

        private void UpdateTimeOfLastRun()
        {
            // Stores today's UTC date, formatted with the current culture's short date pattern.
            var value = DateTime.UtcNow.ToString("d");
            SettingsService.LastDayMonthYearRunSweepstake = value;
        }

        protected virtual TimeSpan SetTimerInterval(ISweepstake sweepstake)
        {
            return TimeSpan.FromHours(sweepstake.HourlyInterval);
        }

        private void RunTimerIfNeeded(TimeSpan timerInterval)
        {
            // Intervals under one minute, such as zero hours, reset the service instead of
            // starting the timer.
            if (timerInterval.TotalMinutes < 1)
            {
                ResetService();
            }
            else
            {
                _timer.Start(timerInterval);
            }
        }

        private void SaveScheduleNextSweepstake(ISweepstake sweepstake)
        {
            var timeSpan = TimeSpan.FromHours(sweepstake.HourlyInterval);
            var nextScheduled = DateTime.UtcNow.Add(timeSpan);
            SettingsService.NextSweepstakeScheduledTime = nextScheduled.ToString();
        }

        protected void ResetService()
        {
            ResetInterval();
            _timer.Reset();
        }

        private void ResetInterval()
        {
            SettingsService.NextSweepstakeScheduledTime = string.Empty;
        }
    }
}
