// Stand-in for java.lang.IllegalArgumentException.
namespace Java.Lang
{
    /// <summary>
    /// Thrown when an argument is rejected.
    /// </summary>
    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }
}
