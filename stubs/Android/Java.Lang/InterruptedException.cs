// Stand-in for java.lang.InterruptedException.
namespace Java.Lang
{
    /// <summary>
    /// A waiting thread was interrupted.
    /// </summary>
    public class InterruptedException : Exception
    {
        public InterruptedException() { }
        public InterruptedException(string message) : base(message) { }
    }
}
