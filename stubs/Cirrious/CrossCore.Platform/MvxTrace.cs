// Stand-in for MvvmCross v3 Cirrious.CrossCore.Platform.MvxTrace: hands tagged trace lines to the registered IMvxTrace, else to the console.
using System;

namespace Cirrious.CrossCore.Platform
{
    public static class MvxTrace
    {
        public static void TaggedTrace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            IMvxTrace trace;
            if (Mvx.TryResolve(out trace))
            {
                trace.Trace(level, tag, message, args);
                return;
            }
            var text = args == null || args.Length == 0 ? message : string.Format(message, args);
            Console.WriteLine(tag + ":" + level + ": " + text);
        }
    }
}
