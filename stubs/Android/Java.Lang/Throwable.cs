// Stand-in for java.lang.Throwable (a .NET exception underneath).
namespace Java.Lang
{
    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
        public static Throwable FromException(System.Exception e) => new Throwable(e.Message, e);
    }
}
