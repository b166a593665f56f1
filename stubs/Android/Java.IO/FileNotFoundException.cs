// Stand-in for java.io.FileNotFoundException.
namespace Java.IO
{
    /// <summary>
    /// Signals a missing file, as a Java IOException kind.
    /// </summary>
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }
}
