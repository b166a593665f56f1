// Stand-in for java.lang.NoSuchMethodException: the class has no method of that name.
namespace Java.Lang
{
    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message) { }
    }
}
