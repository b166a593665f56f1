// Stand-in for MvvmCross.Logging.IMvxLog (MvvmCross 6.x): a named log.
using System;

namespace MvvmCross.Logging
{
    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
    }
}
