// Stand-in for java.lang.ClassLoader (only passed along here).
namespace Java.Lang
{
    public class ClassLoader : Object
    {
    }
}
