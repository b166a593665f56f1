// Stand-in for org.json.JSONObject (the code imports this namespace; no member is called).
namespace Org.Json
{
    public class JSONObject { }
}
