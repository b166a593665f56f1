// Stand-in for java.lang.IllegalStateException.
namespace Java.Lang
{
    /// <summary>
    /// Thrown when the object's state forbids the call.
    /// </summary>
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }
}
