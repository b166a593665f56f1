// Stand-in for java.lang.RuntimeException.
namespace Java.Lang
{
    /// <summary>
    /// Base of Java's unchecked exceptions.
    /// </summary>
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, System.Exception inner) : base(message, inner) { }
    }
}
