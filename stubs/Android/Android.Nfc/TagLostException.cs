// Stand-in for android.nfc.TagLostException (a tag taken away mid-exchange).
namespace Android.Nfc
{
    public class TagLostException : Java.IO.IOException
    {
        public TagLostException() : base("Tag was lost.") { }
    }
}
