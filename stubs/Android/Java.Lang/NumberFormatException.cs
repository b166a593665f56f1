// Stand-in for java.lang.NumberFormatException.
namespace Java.Lang
{
    /// <summary>
    /// Text that does not parse as a number.
    /// </summary>
    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException() { }
        public NumberFormatException(string message) : base(message) { }
    }
}
