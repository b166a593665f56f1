// Stand-in for java.util.logging.Logger (no member is used; the namespace is named in usings).
namespace Java.Util.Logging
{
    public class Logger : Java.Lang.Object
    {
    }
}
