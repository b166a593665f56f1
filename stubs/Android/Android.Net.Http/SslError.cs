// Stand-in for android.net.http.SslError: a TLS certificate error of a web page.
namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
        public string Url { get; set; }
    }
}
