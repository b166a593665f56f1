/*
 * Process-wide flags for view visibility and sweepstake timer state, held in static
 * auto-properties that all start false.
 */
namespace Express.Services
{
    public static class StaticSettings
    {
        public static bool DeviceAuthViewIsVisible { get; set; }

        public static bool SweepstakeViewIsVisible { get; set; }

        public static bool SweepstakeTimerRunInFirstLaunch { get; set; }
    }
}
