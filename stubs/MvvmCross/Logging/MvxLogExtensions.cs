// Stand-in for MvvmCross.Logging.MvxLogExtensions (MvvmCross 6.x): the level shortcuts on IMvxLog.
using System;

namespace MvvmCross.Logging
{
    public static class MvxLogExtensions
    {
        public static void Error(this IMvxLog logger, string message)
            => logger.Log(MvxLogLevel.Error, () => message);

        public static void Error(this IMvxLog logger, string message, params object[] args)
            => logger.Log(MvxLogLevel.Error, () => message, null, args);

        public static void Warn(this IMvxLog logger, string message)
            => logger.Log(MvxLogLevel.Warn, () => message);
    }
}
