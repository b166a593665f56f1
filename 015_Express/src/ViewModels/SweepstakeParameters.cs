/*
 * Navigation parameters for the sweepstake screen. RequestCode is the class name, and it is used
 * to tag this screen's results.
 */
using Express.MobileApi.Dto.Interfaces.Settings;

namespace Express.ViewModels
{
    public class SweepstakeParameters
    {
        public static readonly string RequestCode = nameof(SweepstakeParameters);

        public bool OpenedFromProfile { get; set; }
        public ISweepstake Sweepstake { get; set; }
    }
}
