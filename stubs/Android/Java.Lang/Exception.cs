// Stand-in for java.lang.Exception.
namespace Java.Lang
{
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
        public void PrintStackTrace() => System.Console.Error.WriteLine(this);
    }
}
