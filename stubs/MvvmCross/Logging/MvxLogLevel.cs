// Stand-in for MvvmCross.Logging.MvxLogLevel (MvvmCross 6.x).
namespace MvvmCross.Logging
{
    public enum MvxLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
