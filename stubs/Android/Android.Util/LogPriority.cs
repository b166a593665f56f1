// Stand-in for Xamarin's Android.Util.LogPriority (android.util.Log levels).
namespace Android.Util
{
    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }
}
