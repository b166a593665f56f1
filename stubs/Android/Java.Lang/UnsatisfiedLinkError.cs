// Stand-in for java.lang.UnsatisfiedLinkError (a native library could not be loaded).
namespace Java.Lang
{
    public class UnsatisfiedLinkError : Throwable
    {
        public UnsatisfiedLinkError() { }
        public UnsatisfiedLinkError(string message) : base(message) { }
    }
}
