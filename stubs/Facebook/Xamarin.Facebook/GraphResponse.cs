// Stand-in for Xamarin.Facebook.GraphResponse.
using Org.Json;

namespace Xamarin.Facebook
{
    /// <summary>
    /// Unlike the SDK's GraphResponse, this stub holds only the JSON, with no Error or request.
    /// </summary>
    public class GraphResponse : Java.Lang.Object
    {
        public GraphResponse(JSONObject json) { JSONObject = json; }
        public JSONObject JSONObject { get; }
    }
}
