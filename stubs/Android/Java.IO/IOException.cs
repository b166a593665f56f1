// Stand-in for java.io.IOException (a .NET IOException, so catch (IOException) of either kind works where the code catches it).
namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
        public IOException(string message, System.Exception inner) : base(message, inner) { }
    }
}
