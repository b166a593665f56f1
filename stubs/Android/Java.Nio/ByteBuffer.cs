// Stand-in for java.nio.ByteBuffer (no member is used; the namespace is named in usings).
namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
    }
}
