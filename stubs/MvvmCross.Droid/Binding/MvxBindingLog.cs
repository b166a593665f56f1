// Stand-in for MvvmCross.Binding.MvxBindingLog (MvvmCross 6.x): binding diagnostics, written to standard error.
using System;

namespace MvvmCross.Binding
{
    public static class MvxBindingLog
    {
        public static void Error(string message, params object[] args) => Write("E", message, args);

        public static void Warning(string message, params object[] args) => Write("W", message, args);

        /// <summary>
        /// Trace messages are dropped in this stub, while MvvmCross's MvxBindingLog passes them to
        /// its log.
        /// </summary>
        public static void Trace(string message, params object[] args) { }

        private static void Write(string level, string message, object[] args)
        {
            Console.Error.WriteLine(level + "/MvxBind: " + (args == null || args.Length == 0 ? message : string.Format(message, args)));
        }
    }
}
