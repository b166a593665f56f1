// Stand-in for java.lang.ClassNotFoundException: Class.ForName found no class of that name.
namespace Java.Lang
{
    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message) { }
    }
}
