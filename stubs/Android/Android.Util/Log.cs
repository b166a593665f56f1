// Stand-in for android.util.Log: lines go to standard error.
namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Returns 0 here, unlike Android, which returns the number of bytes written.
        /// </summary>
        static int W(string level, string tag, string msg) { System.Console.Error.WriteLine(level + "/" + tag + ": " + msg); return 0; }
        public static int WriteLine(LogPriority priority, string tag, string msg) => W(priority.ToString().Substring(0, 1), tag, msg);
        static string F(string format, object[] args) => args == null || args.Length == 0 ? format : string.Format(format, args);
        public static int Debug(string tag, string msg) => W("D", tag, msg);
        public static int Debug(string tag, string format, params object[] args) => W("D", tag, F(format, args));
        public static int Info(string tag, string msg) => W("I", tag, msg);
        public static int Info(string tag, string format, params object[] args) => W("I", tag, F(format, args));
        public static int Warn(string tag, string msg) => W("W", tag, msg);
        public static int Warn(string tag, string format, params object[] args) => W("W", tag, F(format, args));
        public static int Error(string tag, string msg) => W("E", tag, msg);
        public static int Error(string tag, string format, params object[] args) => W("E", tag, F(format, args));
        public static int Verbose(string tag, string msg) => W("V", tag, msg);
        public static int Verbose(string tag, string format, params object[] args) => W("V", tag, F(format, args));
        /// <summary>
        /// Only the throwable's ToString is appended here, unlike Android, which adds its stack
        /// trace on a new line.
        /// </summary>
        public static int Debug(string tag, Java.Lang.Throwable tr, string msg) => W("D", tag, msg + " " + tr);
        public static int Error(string tag, Java.Lang.Throwable tr, string msg) => W("E", tag, msg + " " + tr);
    }
}
