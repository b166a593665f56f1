// Stand-in for java.text.SimpleDateFormat (no member is used; the namespace is named in usings).
namespace Java.Text
{
    public class SimpleDateFormat : Java.Lang.Object
    {
    }
}
