// Stand-in for org.apache.http.client.HttpClient (the code imports this namespace; no member is called).
namespace Org.Apache.Http.Client
{
    public interface IHttpClient { }
}
