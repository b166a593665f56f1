/*
 * Uses the base sweepstake handling unchanged and only passes the timer, logger, settings and
 * messenger to the base constructor.
 */
using Express.Interfaces;
using MvvmCross.Plugin.Messenger;
using Express.Utils.Interfaces;
using Serilog;

namespace Express.Services.Strategies.Sweepstake
{
    public class PartOfCampaignStrategy : SweepstakeHandlerBaseStrategy
    {
        public PartOfCampaignStrategy(ITimer timer, ILogger logger, ISettingsService settingsService, IMvxMessenger messenger)
            : base(timer, logger, settingsService, messenger)
        {
        }
    }
}
