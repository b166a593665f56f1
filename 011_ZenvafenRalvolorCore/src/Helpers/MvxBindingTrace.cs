/*
 * Sends MvvmCross trace messages under the tag MvxBind and drops any below the static
 * TraceBindingLevel threshold. The Trace, Warning and Error overloads only fix the level.
 */
using Cirrious.CrossCore.Platform;

namespace Zenvafen.Ralvolor.Core.Helpers
{
    // This is like MvxBindingTrace, but has no dependency on the binding assembly for portability.
    public static class MvxBindingTrace
    {
        public const string Tag = "MvxBind";

        /// <summary>
        /// Public and mutable, so changing it affects every caller. At the default Warning, the
        /// Diagnostic messages from Trace(message, args) are discarded.
        /// </summary>
        public static MvxTraceLevel TraceBindingLevel = MvxTraceLevel.Warning;

        public static void Trace(MvxTraceLevel level, string message, params object[] args)
        {
            if (level < TraceBindingLevel)
                return;
            MvxTrace.TaggedTrace(level, Tag, message, args);
        }

        public static void Trace(string message, params object[] args)
        {
            Trace(MvxTraceLevel.Diagnostic, message, args);
        }

        public static void Warning(string message, params object[] args)
        {
            Trace(MvxTraceLevel.Warning, message, args);
        }

        public static void Error(string message, params object[] args)
        {
            Trace(MvxTraceLevel.Error, message, args);
        }
    }
}
