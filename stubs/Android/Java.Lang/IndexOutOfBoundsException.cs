// Stand-in for java.lang.IndexOutOfBoundsException.
namespace Java.Lang
{
    /// <summary>
    /// An index fell outside its range.
    /// </summary>
    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException(string message) : base(message) { }
    }
}
