/*
 * Changes the base sweepstake handling for the first launch after installation. On that first run
 * only a badge is shown instead of a pop-up, and the timer starts after one minute instead of the
 * sweepstake's hourly interval.
 */
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;
using MvvmCross.Plugin.Messenger;
using Express.Utils.Interfaces;
using Serilog;
using System;

namespace Express.Services.Strategies.Sweepstake
{
    public class FirstForDayStrategy : SweepstakeHandlerBaseStrategy
    {
        public FirstForDayStrategy(ITimer timer, ILogger logger, ISettingsService settingsService, IMvxMessenger messenger)
            : base(timer, logger, settingsService, messenger)
        {
        }

        protected override void SendMessageWithSweepstake(ISweepstake sweepstake)
        {
            // HandleSweepstakeData calls this before SetTimerInterval, so on the first run the
            // check is still true here. The flag it depends on is set later in
            // AddShorterIntervalIfNeeded, and from then on the base behaviour applies.
            if (!NeedAddShorterIntervalForFirstRun())
            {
                base.SendMessageWithSweepstake(sweepstake);
            }
            else
            {
                //if sweepstake.IsOn is false this means that campaign should not be visible at all
                //so we need reset service to state which is expected
                if (!sweepstake.IsOn)
                {
                    ResetService();
                }
                else
                {
                    SendMessageAboutNewBadge();
                }
            }
        }

        protected override TimeSpan SetTimerInterval(ISweepstake sweepstake)
        {
            var interval = base.SetTimerInterval(sweepstake);
            return AddShorterIntervalIfNeeded(interval);
        }

        private TimeSpan AddShorterIntervalIfNeeded(TimeSpan baseInterval)
        {
            // On the first qualifying run, an interval of 24 hours becomes one minute. One minute
            // is not below the limit in RunTimerIfNeeded, so the timer starts rather than
            // resetting.
            if (NeedAddShorterIntervalForFirstRun())
            {
                SettingsService.AddedExtraIntervalForSweepstakeFirstRunAfterInstallation = true;
                StaticSettings.SweepstakeTimerRunInFirstLaunch = true;
                return TimeSpan.FromMinutes(1);
            }

            return baseInterval;
        }

        private bool NeedAddShorterIntervalForFirstRun()
        {
            if (!SettingsService.IsFirstApplicationLaunchAfterInstallation)
            {
                return false;
            }

            if (SettingsService.AddedExtraIntervalForSweepstakeFirstRunAfterInstallation)
            {
                return false;
            }

            return true;
        }
    }
}
