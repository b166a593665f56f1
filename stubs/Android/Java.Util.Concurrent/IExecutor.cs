// Stand-in for java.util.concurrent.Executor.
namespace Java.Util.Concurrent
{
    /// <summary>
    /// Runs a submitted runnable.
    /// </summary>
    public interface IExecutor : Android.Runtime.IJavaObject
    {
        void Execute(Java.Lang.IRunnable command);
    }
}
