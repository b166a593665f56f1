// Stand-in for android.nfc.FormatException.
namespace Android.Nfc
{
    public class FormatException : Java.Lang.Exception
    {
        public FormatException() { }
        public FormatException(string message) : base(message) { }
    }
}
