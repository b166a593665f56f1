// Stand-in for the MvvmCross 6.x default log: writes "[level] name: message" lines to System.Diagnostics.Trace.
using System;
using System.Diagnostics;
using System.Globalization;

namespace MvvmCross.Logging
{
    public class MvxLog : IMvxLog
    {
        private readonly string _name;

        public MvxLog(string name)
        {
            _name = name;
        }

        public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            // A null message asks whether a level is enabled, and here every level answers true.
            if (messageFunc == null)
                return true;

            var message = messageFunc();
            if (formatParameters != null && formatParameters.Length > 0)
                message = string.Format(CultureInfo.InvariantCulture, message, formatParameters);

            Trace.WriteLine($"[{logLevel}] {_name}: {message}{(exception == null ? string.Empty : " " + exception)}");
            return true;
        }
    }
}
