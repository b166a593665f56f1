// Stand-in for org.json.JSONException.
namespace Org.Json
{
    /// <summary>
    /// A JSON read failed, such as a missing name.
    /// </summary>
    public class JSONException : Java.Lang.Exception
    {
        public JSONException(string message) : base(message) { }
    }
}
