// Stand-in for org.json.JSONObject: a name/value map, written and read as JSON text.
using System.Collections.Generic;

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public JSONObject() { }

        public JSONObject Put(string name, Java.Lang.Object value)
        {
            values[name] = value?.ToObject();
            return this;
        }

        public bool Has(string name) => values.ContainsKey(name);

        /// <summary>As org.json: throws when the name is missing.</summary>
        public string GetString(string name)
        {
            if (!values.TryGetValue(name, out var v) || v == null)
                throw new JSONException("No value for " + name);
            return v.ToString();
        }

        public string OptString(string name) => values.TryGetValue(name, out var v) && v != null ? v.ToString() : "";

        public override string ToString() => System.Text.Json.JsonSerializer.Serialize(values);
    }
}
