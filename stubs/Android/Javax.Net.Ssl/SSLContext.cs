// Stand-in for javax.net.ssl.SSLContext (no member is used; the namespace is named in usings).
namespace Javax.Net.Ssl
{
    public class SSLContext : Java.Lang.Object
    {
    }
}
